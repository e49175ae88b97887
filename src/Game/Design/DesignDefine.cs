/*
 * Design table constants: a float check time of 300 and name auto types 2 and 3.
 */
using UnityEngine;
namespace Game.Design
{
  //遊戲設計表定義
  public static class DesignDefine
  {
    public const float tableCkeckTime = 300f;
    public const int NAME_AUTO_TYPE_2 = 2;
    public const int NAME_AUTO_TYPE_3 = 3;
  }
}
