/*
 * String codes for friend star states; silver is "2" and gold is "0".
 */
using UnityEngine;

namespace Game.Play.Friend
{
  public static class PlayerFriendDefine
  {
    public const string STAR_SILVER = "2";
    public const string STAR_GOLD = "0";
    public const string STAR_CLOSE = "";
  }
}
