/*
 * Numbers the system messages the game can show or act on, each member with an explicit value. The
 * values are spread out with gaps and are not all in source order. Since every value is written
 * out, moving or inserting a line shifts nothing, but C# accepts duplicate enum values without
 * warning, so a new member must take a number not already used.
 */
using System;

namespace Game.Common
{
    public enum SysMsgID
    {
        /// <summary>
        /// 1 to 22 run without gaps; 23 to 25 name no member, so (SysMsgID)23 has no name and its
        /// ToString() returns "23".
        /// </summary>
        FatalError = 1,
        FatalErrorDetail = 2,
        NormalError = 3,
        NormalErrorDetail = 4,
        PanelSysBtnCancel = 5,
        PanelSysBtnConfirm = 6,
        ConnectedInterruptReConnecting = 7,
        ConnectionTimeOut = 8,
        ConnectionStop = 9,
        LogoutSinceServerNotBootedYet = 10,
        LogoutSinceServerInShutdown = 11,
        InviteFriendSuccess = 12,
        PatchServerNotBootedYet = 13,
        FacebookBindSuccess = 14,
        FacebookBindFailure = 15,
        EnterFailLevelNotEnough = 16,
        VersionTooOld = 17,
        ServerMaintenance = 18,
        HHRNoFreeBetWhanBet = 19,
        HHRCanNotStart = 20,
        HHHRNoFreeBetWhanStart = 21,
        HHRConsolationPrize = 22,
        /// <summary>
        /// 26 to 33 carry the same comments as the bind error codes 2 to 8 and the bind timeout,
        /// but no single offset covers all eight: BIND_TIMEOUT 0 sits at 33.
        /// </summary>
        FacebookBindLostAccSvr = 26, //遺失帳號伺服器
        AccountNotExit = 27, // 該遊戲帳號不存在
        FacebookBindAccDataFail = 28, // 帳號資料失效或錯誤
        FacebookBindTokenFail = 29, // 登入Token失效
        FacebookBindUsed = 30, // 已經進行過綁定
        FacebookBindAccFail = 31, // FB帳號驗證失敗
        FacebookBindAccExit = 32, // FB帳號存在
        FacebookBindTimeout = 33, // 綁定逾時
        BindTokenFail = 34, // 綁定 Token 逾期
        BetCanNotReturnLobby = 35, //正在押注走不了
        /// <summary>
        /// This member and OpenAutoBetReturnLobby carry the same comment but hold different values,
        /// 36 and 38, so callers pick by value.
        /// </summary>
        AutoBetCanNotReturnLobby = 36, //開啟自動模式走不了
        BetIsFull = 37, //下注次數用完
        OpenAutoBetReturnLobby = 38, //開啟自動模式走不了
        ComingSoon = 39,
        ClearGameData = 40,
        CreatAccExceed = 41, // 創帳號超過上限
        RankRewardAckSuccess = 42,//排行獎勵改變
        RankRewardAckGetted = 43,//排行獎勵過濾
        RankRewardAckNone = 44,
        WorldRankRule = 45, //全服排行榜規則
        FriendRankRule = 46, //好友排行榜規則
        SignRule = 47, //簽到規則
        AskGiftSuccess = 48, // 領罐子
        SendGiftSuccess = 49, // 送（邀請賞）
        /// <summary>
        /// FriendInvited 50 and FriendIsSelf 53 share comment text with MsgInvitedToDay 96 and
        /// MsgCanNotAddSelf 94; each pair holds two distinct values.
        /// </summary>
        FriendInvited = 50, //已经邀请过了
        FriendAdded = 51, //已经加为冒险团成员了
        FriendNotFound = 52, //本服无此用户
        FriendIsSelf = 53, //不能邀请自己
        ShowNoMoneytoBet = 54,//金幣不足，無法下注跳轉商城
        /// <summary>
        /// The numbering skips 55 and 56 before this member.
        /// </summary>
        QuestNotifyComplete = 57,
        ShowNoAllowToPlayTheStake = 58,//籌碼不足，無法繼續比賽
        QuestNotifyOnline = 59,
        AuthocodOrAccFail = 60,//帳密錯誤
        LoginFail = 61,
        DuplicateLogin = 62,
        AccLocked = 63,
        UnexpectedConnectFailed = 64,
        ShowCanNotBetWhenRed = 65,
        AccRecordNote = 66,
        LoginAccLabelTitle = 67,
        LoginPwdLabelTitle = 68,
        ScreenShotLabel = 69,
        GameStartLabel = 70,
        LabelAccTitle = 71,
        LabelPwdTitle = 72,
        AccOrPwdNull = 73,
        MoneyNotEnoughToPlayReturnToLobby = 74,
        LoginGIDAccPwdError = 75,
        ScreenshotMsg = 76,

        /// <summary>
        /// No member uses 77 to 82.
        /// </summary>
        IllegalNickname = 83,
        Nickname2Long = 84,
        NicknameNull = 85,
        ReNickname = 86,
        Get = 87,
        TBindingMeFriend = 88,
        TMyGID = 89,
        TPlsInputGID = 90,

        TBestFriendExplan = 91,

        MsgYouCanNotBeInviteAgain = 92,
        MaintenanceMsg = 93,

        MsgCanNotAddSelf = 94, //不能邀请自己
        MsgYourGIDUsed = 95, //你已有团队不能加入
        MsgInvitedToDay = 96, //已经邀请过
        MsgInviteIsMax = 97, //邀请上限
        MsgTheGIDIsUsed = 98, //对方已有团队
        MsgPauseTooLong = 99, //请求超时

        /// <summary>
        /// 100 to 119 run unbroken; Null here is an ordinary member with value 102, not C# null and
        /// not Invalid.
        /// </summary>
        PaymentSuccess = 100,//購買成功
        PaymentFail = 101,//購買失敗
        Null = 102,//啥都沒有
        CongratulationGet = 103,//恭喜獲得
        Gold = 104,//金幣
        HHR_Free = 105,
        HHR_Double = 106,
        FirstPayment = 107,//首充
        SeveneDayLogin = 108,//連續登入
        PaymentEveryDay = 109,//每日首充
        PaymenyAccumulation = 110,//累積充值
        FBAppraise = 111,//fb評價
        GoogleAppraise = 112,//google評價
        ActivityLevelUp = 113,//等級提升
        ActivityRanking = 114,//活動排行
        MyBestFriend = 115,//邀請最多獎勵

        ActivityTime = 116,//活動時間
        MonthDaysText = 117,//month日數

        MsgTimeRewardResetTime = 118,
        TextTimeRewardToDayIsMax = 119,

        /// <summary>
        /// 120, 122 and 123 are unused around these members.
        /// </summary>
        MyRankUp = 121,
        FriendRankUp = 124,

        GameRule = 125,
        Version = 126,

        MsgTeacherName = 127,

        /// <summary>
        /// 128 is skipped just before this member, 140 a little later, and 148 to 150 after the
        /// LvUp members.
        /// </summary>
        ServerFixCanNotBet = 129,

        MsgTFirstPayment = 130,
        MsgTSeveneDayLogin = 131,
        MsgTPaymentEveryDay = 132,
        MsgTPaymenyAccumulation = 133,
        MsgTFBAppraise = 134,
        MsgTGoogleAppraise = 135,
        MsgTActivityLevelUp = 136,
        MsgTActivityRanking = 137,
        MsgTMyBestFriend = 138,

        MsgCanNotChangeStake = 139, // 下注中不允許換籌碼。\n鎖籌碼及下注時間\n過後始可換籌碼。

        UpdateBet = 141,

        OpenTable = 142,

        HHRUpdateBet = 143,
        HHRQuestFreeUpdate = 144,

        LvUpReward = 145, //升級獎勵
        MsgLvUpNeedExp = 146, //升下一級需要經驗值
        MsgLvUpExplain = 147, //獲得經驗說明

        MonthCakeWarning = 151,


        ConnectFailReConnecting = 152,
        SvrConnectedInterrupt = 153,

        GetMonthCakeMsg = 154, //領取月餅成功

        /// <summary>
        /// Values jump from 154 to 168 here and later from 174 to 185, leaving 155 to 167 and 175
        /// to 184 unnamed.
        /// </summary>
        FrontendSvrDisconnect = 168,
        ShowLevelNotEnough = 169,

        EnterTableBusy = 170,
        ErrorGameArea = 171,
        ErrorInTable = 172,
        TableReadying = 173,
        CheckAddTeacher = 174,

        NoNetWork = 185, //無網路連線，請重新檢查網路後再reload本遊戲。

        /// <summary>
        /// 186 is unused; 188 to 213 then run without gaps.
        /// </summary>
        ServerClose = 187, //購買前請稍候後再試。

        SETTLE_JP_LABEL_01 = 188, //得奖倍数
        SETTLE_JP_LABEL_02 = 189, //下注金额
        SETTLE_JP_LABEL_03 = 190, //彩金

        SETTLE_NO_BET = 191, //未下注

        SETTLE_WIN_LABEL_MSG_BIG_WIN = 192, //你赢得本局最高名次
        SETTLE_WIN_LABEL_MSG_JP_WIN = 193, //太棒啦！赢得JP彩金大奖
        SETTLE_WIN_LABEL_MSG_THREE_STAR_WIN = 194, //恭喜获得三星领主奖！

        RACING_RANK_LABEL_01 = 195, //Rank
        RACING_RANK_LABEL_02 = 196, //Sheriff
        RACING_RANK_LABEL_03 = 197, //Vice Sheriff
        RACING_RANK_LABEL_04 = 198, //Player
        RACING_RANK_LABEL_05 = 199, //Bet
        RACING_RANK_LABEL_06 = 200, //Win

        MAIL_TIMER = 201, //邮件到时间
        MAIL_BOT_WARNING = 202, //仅官方人物能与玩家发信
        FRIEND_TIMER = 203, //好友刷新

        FRIEND_SHOW_MY_RANK = 204, //我的排名
        FRIEND_NUM_LABEL = 205, //冒险团上限
        FRIEND_NUM_LABEL_2 = 206, //会员区上限

        SIGN_VIP_RATE = 207, //当日累积充值
        SIGN_FRIENDDAY_RATE = 208, //每日回流倍率

        VIP_TITLE_LABEL = 209, //会员等级
        VIP_BAR_DES = 210, //下级会员经验
        RANK_NO_RANK = 211, //未上榜
        RANK_WINMONEY = 212, //赢得金额
        RANK_WINPOINT = 213, //赢得记分点
        /// <summary>
        /// 214 is unused; 215 to 220 run on, then 221 to 226 are skipped.
        /// </summary>
        WHR_IS_CLOSE_CAN_NOT_BET = 215, //世界冠军赛采日结榜单，结算于明日北京12点
        WHRLastTimeInGamble = 216, //世界冠军赛采日结榜单，剩余比赛时间
        WHRIsLastSession = 217, //世界冠军赛采日结榜单，现为当日最后一场
        WHRWillOpen = 218, //世界冠軍賽 距离開始時間 
        WHRLastTimeInLobby = 219, //世界冠軍賽 倒數比賽計時
        Bet_Money_Not_enought = 220, //餘額不足，不可加注~~~
        /// <summary>
        /// Its comment matches ACCLOGIN_ACK.ACC_LOCKED, whose value is 4; the two values differ, so
        /// neither can be cast to the other.
        /// </summary>
        LOCK_ACC_MSG = 227, //登入的帳號已經被鎖定，無法登入
        /// <summary>
        /// 230 to 237 form an unbroken run; 228, 229 and 238 to 245 are unused.
        /// </summary>
        PushLoginEveryDayTital = 230, //PushMessage 每日簽到標題
        PushLoginEveryDayDay1 = 231,  //PushMessage 每日簽到1
        PushLoginEveryDayDay2 = 232,  //PushMessage 每日簽到2
        PushLoginEveryDayDay5 = 233,  //PushMessage 每日簽到3
        PushLoginEveryDayDay15Tital = 234,  //PushMessage 每日簽到標題
        PushLoginEveryDayDay15 = 235,  //PushMessage 每日簽到1
        PushRankingRewardTital = 236,  //PushMessage 排行榜標題
        PushRankingReward = 237,  //PushMessage 排行榜
        PanelWHROpenMsh = 246, //世界冠軍賽 距離開始時間 內容
        RankStTime = 247, //世界冠軍賽 統計區間
        /// <summary>
        /// 248, 249 and 252 to 254 are unused; 255 to 260 then run without gaps.
        /// </summary>
        GoNow = 250, //前往~
        LastTime = 251, //上次:
        MsgWHREndReturnToLobby = 255, //世界冠軍賽 結束時 提示  //金幣不足，無法下注，回到大廳~~~
        LstRankLabel = 256, //世界冠軍賽 結束時 結果  //zzz-zzz
        PLSWait = 257, //請稍後...
        DailyRankRewardMsg = 258, //日排行獎勵
        DailyRankRule = 259, //日排行規則
        DailyRankWinPoint = 260, //日排行記分點
        /// <summary>
        /// After 260 the values jump to 331, 337, 346 and 365 to 368, so most numbers in between
        /// are unnamed.
        /// </summary>
        CanNoObMsg = 331,
        LeaveMsg = 337, //Leave? slot
        LoginDays = 346, //Days
        FbGood = 365,
        GoogleGood = 366,
        IosGood = 367,
        LeaveBetMsg = 368, //Leave?bet
        /// <summary>
        /// Declared ahead of 370 to 374, so source order differs from numeric order; Enum.GetValues
        /// still returns the members sorted by value.
        /// </summary>
        OfflineBetTable = 375, // 369 is the tutorial nickname (SceneLobby, PanelTeaching)
        PaymenyRewardingTital = 370,
        GetRewardSucces = 371,
        MsgPayGetRewardDay = 372,
        LobbyVersion = 373,
        GameAgreement = 374,
        /// <summary>
        /// Declared last but holding 0, so default(SysMsgID) and any unset field read as Invalid.
        /// </summary>
        Invalid = 0,
    }
}
