/*
 * Platform codes 0 and 1 key the GAME_ID lookup, which gives game IDs 54 and 13; readonly blocks
 * reassigning the field, not editing its entries.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// 平台的定義
/// </summary>
class DefPlatform
{
    public const int UJ = 0;
    public const int UJ_ID = 1;

    
    /// <summary>
    /// 平台遊戲ID配對表
    /// </summary>
    public static readonly Dictionary<int, int> GAME_ID = new Dictionary<int, int> { 
        { DefPlatform.UJ, 54 }, 
        { DefPlatform.UJ_ID, 13 }
    };
}
