/*
 * Offline bet constants: a float update gap of 10, a minimum level of 10, and the object names of
 * bet buttons and sprites.
 */
namespace Game.OfflineBet
{
  public static class OfflineBetDefine
  {
    public const float UPDATE_NEW_DATA_GAP_TIME = 10f;

    public const int MIN_PLAY_OB_LV = 10;
		//AutoBetObj
		public const string AUTO_BET_OBJ_TITAL_NAME = "Sprite_T_AutoBet";
		//OBBtn
		public const string OFFLINE_BET_TITAL_NAME = "btn_Offline";
		public const string ONLINE_BET_TITAL_NAME = "btn_bet";
		//OfflinePanel
		public const string TITAL_NAME_CANCEL = "btn_cancelbet";
  }
}
