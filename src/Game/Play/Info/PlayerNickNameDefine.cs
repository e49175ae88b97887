/*
 * Nickname constants: two first-login default names, a maximum length of 18, and the flags 0 and 1
 * for whether a nickname is usable.
 */
using UnityEngine;

namespace Game.Play.Info
{
  public static class PlayerNickNameDefine
  {
    public const string FIRST_LONGIN_NICKNAME_1 = "";
    public const string FIRST_LONGIN_NICKNAME_2 = "Guest";

    /// <summary>
    /// 字串的最大長度
    /// </summary>
    public const int MAX_NICKNAME_LENGTH = 18;
    /// <summary>
    /// 該暱稱不能用
    /// </summary>
    public const int NICKNAME_IS_CAN_USE_FALSE = 0;
    /// <summary>
    /// 該暱稱能用
    /// </summary>
    public const int NICKNAME_IS_CAN_USE_TRUE = 1;

  }
}
