using UnityEngine;

namespace Game.Option.Friend
{
    /// <summary>
    /// 好友的請求
    /// </summary>
    public static class friendReq
    {
        /// <summary> 
        /// 取得排行榜 傳送
        /// </summary>
        public const int FRIEND_REQ_GETRANK = 0;//ack 0--false 1--success 2--collect

        /// <summary>
        /// 新增好友 請求
        /// </summary>
        public const int FRIEND_REQ_ADDFRIEND = 1;
    }
}
