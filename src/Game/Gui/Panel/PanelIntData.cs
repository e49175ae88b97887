/*
 * Holds integer codes shared by the mail, reward, gift, friend-rank, achievement and notify
 * panels. The description-type codes form one chain in which each value is the previous one plus
 * one. Inserting or reordering a line therefore shifts every later value, and the whole chain must
 * fit in a byte.
 */
namespace Game.Gui.Panel
{
    public class PanelIntData
    {
        //Reward 獎勵類型最高標  DB最大型別為byte
        public const int DESTYPE_DAILYGIFT                          = 0;
        /// <summary>
        /// These first seven run from 0 to 6.
        /// </summary>
        public const int DESTYPE_DAILYGIFT_RETURN                   = DESTYPE_DAILYGIFT + 1;
        public const int DESTYPE_ADDFRIEND                          = DESTYPE_DAILYGIFT_RETURN + 1;
        public const int DESTYPE_DAILYASK                           = DESTYPE_ADDFRIEND + 1;
        public const int DESTYPE_ACH_REWARD                         = DESTYPE_DAILYASK + 1;
        public const int DESTYPE_OFFLINE_WIN_MONEY                  = DESTYPE_ACH_REWARD + 1;
        public const int DESTYPE_RANK_REWARD                        = DESTYPE_OFFLINE_WIN_MONEY + 1;

        /// <summary>
        /// The +2 leaves 7 unassigned, so this is 8. The two HHR codes that follow are 9 and 10.
        /// </summary>
        public const int DESTYPE_OFFLINE_WIN_MONEY_NULL             = DESTYPE_RANK_REWARD + 2;

        public const int DESTYPE_HHR_OFFLINE_WIN_MONEY              = DESTYPE_OFFLINE_WIN_MONEY_NULL + 1;
        public const int DESTYPE_HHR_CONSOLATION_PRIZE              = DESTYPE_HHR_OFFLINE_WIN_MONEY + 1;
        //record郵件紀錄種類
        public const int MAIL_DESTYPE_APPRAISE_REWARD               = DESTYPE_HHR_CONSOLATION_PRIZE + 1;//11
        /// <summary>
        /// The chain continues from 11: 12 here and 13 for the PLH reward, up to 20 for the
        /// best-friend payment share.
        /// </summary>
        public const int DESTYPE_RANK_REWARD_FRIEND                 = MAIL_DESTYPE_APPRAISE_REWARD + 1;
        public const int MAIL_DESTYPE_PLH_REWARD                    = DESTYPE_RANK_REWARD_FRIEND + 1;
        public const int MAIL_DESTYPE_OFFLINE_JP_WIN_MONEY          = MAIL_DESTYPE_PLH_REWARD + 1;
        public const int MAIL_DESTYPE_INVITE_BEST_FRIEND            = MAIL_DESTYPE_OFFLINE_JP_WIN_MONEY + 1;
        public const int MAIL_DESTYPE_ADD_BEST_FRIEND_REWARD        = MAIL_DESTYPE_INVITE_BEST_FRIEND + 1;
        public const int MAIL_DESTYPE_BEST_FRIEND_LV_UP_REWARD      = MAIL_DESTYPE_ADD_BEST_FRIEND_REWARD + 1;
        public const int MAIL_DESTYPE_BEST_FRIEND_QUEST_LV_UP_REWARD= MAIL_DESTYPE_BEST_FRIEND_LV_UP_REWARD + 1;
        public const int MAIL_DESTYPE_BEST_FRIEND_JP_SHARE_REWARD   = MAIL_DESTYPE_BEST_FRIEND_QUEST_LV_UP_REWARD + 1;
        public const int MAIL_DESTYPE_BEST_FRIEND_PAYMENT_SHARE_REWARD   = MAIL_DESTYPE_BEST_FRIEND_JP_SHARE_REWARD + 1;

        /// <summary>
        /// Handsel is 21, and the chain runs on to 33 for MAIL_DESTYPE_GM.
        /// </summary>
        public const int MAIL_DESTYPE_HANDSEL                       = MAIL_DESTYPE_BEST_FRIEND_PAYMENT_SHARE_REWARD + 1;
        public const int MAIL_DESTYPE_ADD_TEACHER_REWARD            = MAIL_DESTYPE_HANDSEL + 1;
        public const int MAIL_DESTYPE_ADD_APPRENTICE_MSG            = MAIL_DESTYPE_ADD_TEACHER_REWARD + 1;
        public const int MAIL_DESTYPE_APPRENTICE_LV_UP_SHARE_REWARD = MAIL_DESTYPE_ADD_APPRENTICE_MSG + 1;
        public const int MAIL_DESTYPE_DONE_APPRENTICE_LV_UP_REWARD  = MAIL_DESTYPE_APPRENTICE_LV_UP_SHARE_REWARD + 1;
        public const int MAIL_DESTYPE_APPRENTICE_WIN_JP_SHARE_REWARD = MAIL_DESTYPE_DONE_APPRENTICE_LV_UP_REWARD + 1;
        public const int MAIL_DESTYPE_APPRENTICE_PAYMENT_SHARE_REWARD = MAIL_DESTYPE_APPRENTICE_WIN_JP_SHARE_REWARD + 1;
        public const int MAIL_DESTYPE_ACCUMULATION_APPRENTICE_REWARD = MAIL_DESTYPE_APPRENTICE_PAYMENT_SHARE_REWARD + 1;
        public const int MAIL_DESTYPE_BET_REIMBURSE                 = MAIL_DESTYPE_ACCUMULATION_APPRENTICE_REWARD + 1;
        public const int MAIL_DESTYPE_RANK_ST_REWARD                = MAIL_DESTYPE_BET_REIMBURSE + 1;
        public const int MAIL_DESTYPE_OFFLINE_STAR_WIN_MONEY        = MAIL_DESTYPE_RANK_ST_REWARD + 1;
        public const int MAIL_DESTYPE_GM_WITH_MONEY                 = MAIL_DESTYPE_OFFLINE_STAR_WIN_MONEY + 1;
        public const int MAIL_DESTYPE_GM                            = MAIL_DESTYPE_GM_WITH_MONEY + 1;
        /// <summary>
        /// These are 34 and 35. Of the constants in this chain, 35 is the highest, well within a
        /// byte.
        /// </summary>
        public const int DESTYPE_RANK_REWARD_DAILY                  = MAIL_DESTYPE_GM + 1;
        public const int DESTYPE_FREE_COIN                          = DESTYPE_RANK_REWARD_DAILY + 1;



        /// <summary>
        /// Mail types are a separate small set: bonus 0, system 1, friend 2.
        /// </summary>
        public const int MAILTYPE_SYSTEM            = 0x01;
        public const int MAILTYPE_FRIEND            = 0x02;
        public const int MAILTYPE_BONUS             = 0x00;
        //Reward 按鈕類型
        public const int BTNTYPE_AGREE              = 0x00;
        /// <summary>
        /// The button types 0 to 3 are independent of the mail and description codes.
        /// </summary>
        public const int BTNTYPE_AGREE_AND_SEND     = 0x01;
        public const int BTNTYPE_YES_OR_NO          = 0x02;
        public const int BTNTYPE_CONFIRM            = 0x03;
        //Gift type
        public const int GIFT_TYPE_PRESENT = 0x00;
        public const int GIFT_TYPE_REQUEST = 0x01;

        //SETTLE
        public const float SETTLE_INIT_COUNTDOWN    = 10;

        /// <summary>
        /// The three places 0 to 2 and COUNT01 to COUNT05 (3 to 7) together form consecutive
        /// indexes 0 to 7.
        /// </summary>
        public const int FRIEND_RANK_FIRST      = 0;
        public const int FRIEND_RANK_SECOND     = 1;
        public const int FRIEND_RANK_THIRD      = 2;

        public const int FRIEND_RANK_COUNT01    = 3;
        public const int FRIEND_RANK_COUNT02    = 4;
        public const int FRIEND_RANK_COUNT03    = 5;
        public const int FRIEND_RANK_COUNT04    = 6;
        public const int FRIEND_RANK_COUNT05    = 7;

        /// <summary>
        /// K, M and B use 1 to 3. No constant here uses 0.
        /// </summary>
        public const int MEGATYPE_K = 0x01;
        public const int MEGATYPE_M = 0x02;
        public const int MEGATYPE_B = 0x03;

        public const int FRIEND_MAX_REWARD      = 100;

        /// <summary>
        /// Actions and responses both reuse 0 and 1, so a value only has meaning together with its
        /// field.
        /// </summary>
        public const int MAIL_ACTION_RESPONSE   = 0;
        public const int MAIL_ACTION_OPEN       = 1;

        public const int MAIL_RESPONSE_YES      = 0;
        public const int MAIL_RESPONSE_NO       = 1;

        //ACH NUM 
        public const uint ACH_FRIENDNUM_10  = 0;
        public const uint ACH_FRIENDNUM_30  = 1;
        public const uint ACH_FRIENDNUM_80  = 2;
        public const uint ACH_FRIENDNUM_100 = 3;


        //GENERAL NOTIFY

        public const int NotifyTypeFriend   = 1;
        public const int NotifyTypeMail     = 2;
    }
}
