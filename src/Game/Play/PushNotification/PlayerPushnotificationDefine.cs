/*
 * Push notification request IDs run from 1 to 6 in sequence. They do not encode day counts, so the
 * 5-day no-login reminder is ID 3 and the 15-day one is ID 4.
 */
using UnityEngine;

namespace Game.Play.PushNotification
{
  /// <summary>
  /// 推播通知 資料表格式
  /// </summary>
  public static class PlayerPushnotificationDefine
  {
    public const int REQUEST_CODE_ID_LOGIN_REWARD = 1;
    public const int REQUEST_CODE_ID_2_DAY_NOT_YET_LOGIN = 2;
    public const int REQUEST_CODE_ID_5_DAY_NOT_YET_LOGIN = 3;
    public const int REQUEST_CODE_ID_15_DAY_NOT_YET_LOGIN = 4;
    public const int REQUEST_CODE_ID_WEEK_RANK_MSG = 5;
    public const int REQUEST_CODE_ID_DAY_RANK_MSG = 6;
  }
}
