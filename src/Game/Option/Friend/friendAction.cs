using UnityEngine;

namespace Game.Option.Friend
{
    /// <summary>
    /// 好友互動相關動作
    /// </summary>
    public static class friendAction
    {
        /// <summary>
        /// 打開好友分數榜(前端ReqSendRankScore)
        /// </summary>
        public const int FRIEND_ACTION_RANK_OPEN = 0;
        /// <summary>
        /// 打開好友分數榜之後(前端ReqGetFriendList)
        /// </summary>
        public const int FRIEND_ACTION_RANK_OPENED = 1;

        /// <summary>
        /// 新增好友
        /// </summary>
        public const int FRIEND_ACTION_ADDFRIEND = 2;

        /// <summary>
        /// 增加好友 請求
        /// </summary>
        public const int FRIEND_ACTION_ADDFRIEND_ACCEPT = 3;

        /// <summary>
        /// 好友mug detail && 刪除好友
        /// </summary>
        public const int FRIEND_ACTION_REMOVEFRIEND = 4;

        /// <summary>
        /// 好友表詳細資料
        /// </summary>
        public const int FRIEND_ACTION_GET_FRIENDROSTER = 5;

        /// <summary>
        /// 互相贈送 b類型
        /// </summary>
        public const int FRIEND_ACTION_DAILYSEND = 6;

        /// <summary>
        /// 一次向好友要 b類型
        /// </summary>
        public const int FRIEND_ACTION_DAILYASK = 7;

        /// <summary>
        /// 收藏最佳好友
        /// </summary>
        public const int FRIEND_ACTION_ADD_BEST_FRIEND = 8;

        /// <summary>
        /// 新增師傅
        /// </summary>
        public const int FRIEND_ACTION_ADD_TEACHER = 9;

        /// <summary>
        /// 檢查加入師傅gid是否存在
        /// </summary>
        public const int FRIEND_ACTION_CHECK_TEACHER_GID_EXIST = 10;

    }
}
