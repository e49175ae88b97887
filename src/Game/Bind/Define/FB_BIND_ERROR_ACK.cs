/*
 * Two sets of bind reply codes: action results from -1 to 2 and error reasons from 0 to 8.
 */
namespace Game.Bind.Define
{
    public static class FB_BIND_ACTION_ACK
    {
        public const int ERROR = -1; // 異常錯誤
        public const int OK = 0; // 綁定成功/更新完成
        public const int NEED_UPDATE = 1; // 需更新版本
        public const int SVR_MAINTENANCE = 2; // 伺服器維護中
    }

    public static class FB_BIND_ERROR_ACK
    {
        /// <summary>
        /// 0 is a timeout here but success in FB_BIND_ACTION_ACK; codes 2 to 8 match identically
        /// commented SysMsgID entries 26 to 32, each 24 higher.
        /// </summary>
        public const int BIND_TIMEOUT = 0; //綁定Timeout
        public const int BIND_FAIL = 1; //綁定失敗
        public const int LOST_ACC_SVR = 2; //遺失帳號伺服器
        public const int ACC_NOT_EXIST = 3; // 該遊戲帳號不存在
        public const int ACC_DATA_FAIL = 4; // 帳號資料失效或錯誤
        public const int TOKEN_FAIL = 5; // 登入Token失效
        public const int BIND_USED = 6; // 已經進行過綁定
        public const int FB_ACC_FAIL = 7; // FB帳號驗證失敗
        public const int FB_ACC_EXIST = 8; // FB帳號存在
    }
}
