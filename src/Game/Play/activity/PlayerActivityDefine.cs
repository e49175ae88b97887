/*
 * Shared constants for the activity screens. Activity ids 0 to 8 index ACTIVITY_NAME,
 * ACTIVITY_MSG_T_NAME and SPRITE_NAME_ACTIVITY_BTN_BG, each nine entries long, so a new id needs
 * an entry in all three. Reward type codes 0 to 3 index REWARD_SPRITE_NAME and
 * REWARD_NAME_SYS_MSG_ID. The ACTTYPE codes are the last argument of the activity requests in
 * PlayerActivity. The OBJ_NAME strings equal the child names the reward rows look up.
 */
using System.Collections.Generic;
using Game.Common;

namespace Game.Play.activity
{
	//the enum for activity in list.
	public static class PlayerActivityDefine
	{
		/// <summary>
		/// Activity ids, sent as the id of a switch request and used as indexes into the nine-entry
		/// arrays below.
		/// </summary>
		public const int ACTIVE_FIRST_PAYMENT = 0;
		public const int ACTIVE_7DAY_LOGIN = 1;
		public const int ACTIVE_PAYMENT_EVERYDAY = 2;
		public const int ACTIVE_PAYMENT_ACCUMULATION = 3;
		public const int ACTIVE_FB_APPRAISE = 4;
		public const int ACTIVE_GOOGLE_APPRAISE = 5;
		public const int ACTIVE_LEVEL_UP = 6;
		public const int ACTIVE_RANKING = 7;
		public const int ACTIVE_BEST_FRIEND = 8;
		
		public const string ACTIVITY_OBJ_NAME_BASE = "Btn_Activity_";
		
		public const int CLOSE_ARROW_MIN_ACTIVITY_QUANTITY = 5;
		
		/// <summary>
		/// Reward row states; SetRewardState in ActivityRewardBase picks the button look from them,
		/// and ActivityPaymenyAccumulation derives one from progress.
		/// </summary>
		public const int REWARD_STATE_CAN_GET = 0;
		public const int REWARD_STATE_HAS_BEEN_GET = 1;
		public const int REWARD_STATE_TOMORROW = 2;
		public const int REWARD_STATE_OVERDUE = 3;
		public const int REWARD_STATE_NOT_YET = 4;
		public const int REWARD_STATE_NOT_FINISH = 5;

		public const string NO_ACTIVITY_MSG = "";
		/// <summary>
		/// Same value as the divisor in ActivityPaymenyAccumulation.SetUIShowValue.
		/// </summary>
		public const double PAYMENT_USD_RATE = 100;
		
		/// <summary>
		/// These must match the prefab child names. The reward row code passes equal string
		/// literals to FindChild rather than these constants, so renaming one here alone changes
		/// nothing.
		/// </summary>
		public const string OBJ_NAME_REWARD_BASE = "Group_Each_Reward_Base";
		public const string OBJ_NAME_EACHREWARD_ANCHOR = "Grid_Each_Reward_Anchor";
		public const string OBJ_NAME_LABEL_MSG_DAY = "Label_RewardDay";
		public const string OBJ_NAME_BTN_GET_REWARD = "Btn_GetReward";
		public const string OBJ_NAME_GET_REWARD_T_SPRITE = "Sprite_T";
		public const string OBJ_NAME_GET_REWARD_BG_SPRITE = "Sprite_Background";
		public const string OBJ_NAME_REWARD_ICON = "Sprite_Reward_Icon";
		public const string OBJ_NAME_REWARD_QUANTITY = "Label_Reward_Quantity";
		
		public const string OBJ_NAME_NEED_PAYMENT_VALUE = "Label_NeedPaymentValue";
		public const string OBJ_NAME_PAYMENTPROGRESS = "Label_PaymentProgress";
		public const string OBJ_NAME_REWARD_VALUE = "Label_RewardValue";
		
		public const string SPRITE_NAME_ICON_TRICKETFREE = "icon_TIRCKETfree";
		public const string SPRITE_NAME_ICON_TRICKETBONUS = "icon_TIRCKETbonus";
		public const string SPRITE_NAME_RECOMEND_COIN = "recommend_coin";
		/// <summary>
		/// Also used as the label sprite for the disabled states that are neither claimed nor
		/// expired.
		/// </summary>
		public const string SPRITE_NAME_CAN_GET = "t_receive";
		public const string SPRITE_NAME_HAS_BEEN_GET_REWARD = "t_getreceived";
		public const string SPRITE_NAME_TOMORROW = "tomorrow";
		public const string SPRITE_NAME_OVERDUE = "expire";
		public const string SPRITE_NAME_NOMAL_BG = "btnbg_purple";
		public const string SPRITE_NAME_GRAY_BG ="btnbg_lobbybk";

		//For Name and Msg in List
		public static SysMsgID[] ACTIVITY_NAME = new SysMsgID[9]{SysMsgID.FirstPayment, 
																		SysMsgID.SeveneDayLogin,
																		SysMsgID.PaymentEveryDay,
																		SysMsgID.PaymenyAccumulation,
																		SysMsgID.FBAppraise, 
																		SysMsgID.GoogleAppraise,
																		SysMsgID.ActivityLevelUp,
																		SysMsgID.ActivityRanking,
																		SysMsgID.MyBestFriend};
		
		public static SysMsgID[] ACTIVITY_MSG_T_NAME = new SysMsgID[9]{SysMsgID.MsgTFirstPayment,
																				SysMsgID.MsgTSeveneDayLogin,
																				SysMsgID.MsgTPaymentEveryDay,
																				SysMsgID.MsgTPaymenyAccumulation,
																				SysMsgID.MsgTFBAppraise,
																				SysMsgID.MsgTGoogleAppraise,
																				SysMsgID.MsgTActivityLevelUp,
																				SysMsgID.MsgTActivityRanking,
																				SysMsgID.MsgTMyBestFriend};

		/// <summary>
		/// Indexed by reward type; types 0 and 1 both map to Gold.
		/// </summary>
		public static SysMsgID[] REWARD_NAME_SYS_MSG_ID = new SysMsgID[4]{SysMsgID.Gold, 
																				SysMsgID.Gold,
																				SysMsgID.HHR_Free,
																				SysMsgID.HHR_Double};
		
		/// <summary>
		/// One button background per activity id, in id order.
		/// </summary>
		public static string[] SPRITE_NAME_ACTIVITY_BTN_BG = new string[9]{"btnbg_green", 
																			"btnbg_blue", 
																			"btnbg_purple", 
																			"btnbg_red", 
																			"btnbg_green", 
																			"btnbg_blue", 
																			"btnbg_purple", 
																			"btnbg_red",
																			"btnbg_green"};

		/// <summary>
		/// Indexed by reward type; type 0 is never looked up, because CrateEachReward returns early
		/// for it.
		/// </summary>
		public static string[] REWARD_SPRITE_NAME = new string[4]{string.Empty,
																	SPRITE_NAME_RECOMEND_COIN,
																	SPRITE_NAME_ICON_TRICKETFREE,
																	SPRITE_NAME_ICON_TRICKETBONUS};

		/// <summary>
		/// Of these act types, PlayerActivity sends OPEN, SWITCH and TRY_GET_SINGLE.
		/// </summary>
		public const int ACTIVITY_ACTTYPE_OPEN = 1;
		public const int ACTIVITY_ACTTYPE_CLOSE = 2;
		public const int ACTIVITY_ACTTYPE_SWITCH = 3;
		public const int ACTIVITY_ACTTYPE_TRY_GET = 4;
		public const int ACTIVITY_ACTTYPE_TRY_GET_SINGLE = 5;

		/// <summary>
		/// Reward type codes used as the indexes above; QUEST_REWARD_TYPE_MONEY also triggers the
		/// floating amount in the claim effect.
		/// </summary>
		public const int QUEST_REWARD_TYPE_NONE = 0;
		public const int QUEST_REWARD_TYPE_MONEY = 1;
		public const int QUEST_REWARD_TYPE_HHR_SINGLE = 2;
		public const int QUEST_REWARD_TYPE_HHR_DOUBLE = 3;
	    
    }
}
