/*
 * Login-related definitions: a struct grouping three strings and two ints for an account, integer
 * reply codes for account login and for GID registration, a composite format string for screenshot
 * names, and four indices for parts of an account list entry.
 */
namespace Game.Account.Define
{
    /// <summary>
    /// A plain value type, so copies are independent; a default instance has null strings and zero
    /// ints.
    /// </summary>
    public struct AccInfoStruct
    {
        public string loginToken;
        public string loginWebUid;
        public string loginWebPwd;
        public int loginWebType;
        public int inGameAccount;
    }


    public static class ACCLOGIN_ACK
    {
        /// <summary>
        /// Codes run 0 to 14 without gaps, with 0 alone meaning no error.
        /// </summary>
        public const int OK = 0;            //無錯誤 
        public const int TEMPORY_NOT_LOGIN = 1;         //暫時的不能登入 
        public const int AUTHCODE_FAIL = 2;             //AUTHCODE檢查失敗 
        public const int DUL_LOGIN = 3;                 //重覆登入 
        public const int ACC_LOCKED = 4;                //登入的帳號已經被鎖定，無法登入 
        public const int ACC_PW_FAIL = 5;             //帳到與密碼驗證失敗 
        public const int AUTHCODE_FAIL_IN_CHANGE_TABLE = 6;     //換桌時， AUTHCODE檢查失敗
        public const int GAMESVR_DUPL_LOAD_ACCDATA = 7;         //GAMESVR確認已經有人在Load該帳號資料了
        public const int GAMESVR_DB_SVR_NO_READY = 8;           //GAMESVR發現DBSVR設定問題。待會GAMESVR會自已斷線。
        public const int GAMESVR_SEND_TO_DBSVR_GETPLAYER_FAIL = 9;  //GAMESVR發現對DBSVR取得該帳號的玩家資料AtomData失敗
        public const int GAMESVR_DUPL_GAMEAGENT = 10;               //GAMESVR發現有兩條以上相同通路的GameAgent在登入。後登入的會登入失敗。
        public const int DUL_LOGIN_IN_CHANGE_TABLE = 11;            //換桌後，登入時發現有玩同樣帳號的已經存在TableSvr。為了換桌的玩家跳出玩家，避免
                                                                    //TableSvr留下一個abnormal player(他只存在於TableSvr上面，可是在FrontEndSvr上他已
                                                                    //經被disconnect了，這些玩家會使TableSvr永久停留在Occupied的狀態
        public const int LOCK_ACCOUNT_KICK = 12;                    //被鎖定的用戶，被強迫中斷連線
        public const int ACCOUNT_DB_DATA_FAIL = 13;                 //玩家帳號相關資料不全或損壞
        public const int ACCOUNT_NO_EXIST = 14;                     //玩家帳號不存在
    }

    public static class ACC_DEFINE
    {
        /// <summary>
        /// A composite format string: string.Format(SCREENSHOT_PREFIX, 42) yields "MHR_42".
        /// </summary>
        public const string SCREENSHOT_PREFIX = "MHR_{0}";
    }

    public enum AccListComponent
    {
        Btn_Del = 0,
        Label_Uid = 1,
        Sprite_Logo = 2,
        Sprite_Bg = 3,
    }

    // GID 帳號註冊/授權 訊息
    public static class GID_LOGIN_DEFINE
    {
        /// <summary>
        /// These codes reuse 1 to 3, which mean other things in ACCLOGIN_ACK, so the class a reply
        /// belongs to decides its meaning.
        /// </summary>
        public const int ACK_OK = 0;
        public const int ACK_ACC_PWD_NULL = 1;
        public const int ACK_ACC_PWD_LENGTH_FAIL = 2;
        public const int ACK_ACC_BIND_ERR = 3;

        public const int ACC_FORMAT_LENGTH = 11;
        public const int PWD_FORMAT_LENGTH = 16;
    }
}
