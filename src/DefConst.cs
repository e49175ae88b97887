/*
 * Plain integer codes: Unity layers 29 to 31, at the top of Unity's 0 to 31 range, for message
 * boxes, UI and sprites, plus purchase-source and open-target codes.
 */
using UnityEngine;


/// <summary>
/// UnityLayer定義
/// </summary>
class DefUnityLayer
{
    public const int MessageBox = 29;
    public const int UILayer = 30;
    public const int SpriteLayer = 31;
}

/// <summary>
/// 其他預儲值來源
/// </summary>
class DefOtherPurchase
{
    public const int MyCard = 0;
    public const int Mol = 1;
    public const int WaveWallet = 2;
    public const int Paypal = 3;
    public const int Fortumo = 4;
}

class DefOpenTarget
{
    public const int General = 0;
    public const int Indonesia = 1;
    public const int Other = 2;
}
