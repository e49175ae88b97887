/*
 * Handles the login connection's lifecycle and the server packets that fill the local player's
 * state. Connection callbacks hide the loading overlay and start login. After a close, an error or
 * a failed login ack, they either start a reconnect or show a message that leads back to the login
 * scene. OnInit binds each received main command to a handler that reads the packet, and each
 * sub-request code to a handler that takes two integers. Most handlers pass the packet or values
 * on to a Player sub-object or the sign data container. The shared flag _isShowReConnectMessage is
 * set in OnInit and cleared after a login failure; the close and error paths only act while it is
 * true.
 */
using System;
using Game.Login;
using Game.Core.Common;
using TitanUtil;
using Game.Core.TcpNet;
using Game.Core.Net;
using Game.Play;
using Game.Core.Scene;
using Game.Core.Data;
using Game.Common;
using Game.Option.Sign;
using Game.Scene;
using Game.Net.NetCmd;
using Game.Play.Session;

namespace Game.Net.NetReceiver
{
    using TcpNet;

    public class NetReceiverLogin : NetReceiverBase
    {
        /// <summary>
        /// Twenty values sent byte by byte, in this order, when the enter-process code asks for a
        /// new character (case 31 of HandlerEnterProc).
        /// </summary>
        private int[] _iNewCharLoginData = { 0, 18, 4, 4, 5, 0, 0, 0, 18, 18, 22, 0, 0, 0, 0, 2, 0, 0, 0, 2 };

        public NetReceiverLogin()
            : base()
        {
        }

        /// <summary>
        /// Runs once the socket is connected, whether first connect or reconnect.
        /// </summary>
        public override void OnSvrConnectSuccess()
        {
            // The loading overlay is hidden here only when auto-reconnect is enabled and the
            // overlay is showing; otherwise it stays up while login proceeds.
            if (SingletonBase<NetAgent>.Instance.AutoReconnect != null
            && SingletonBase<NetAgent>.Instance.AutoReconnect.IsReconnectEnable
            && SingletonBase<SceneManager>.Instance.IsShowHorseLoading())
            {
                SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
            }

            // Sends the login request; the server's answer comes back through OnLoginAck or the
            // enter-process handler.
            SingletonBase<NetAgent>.Instance.Login();

            if (!_isShowReConnectMessage)
            {
                _isShowReConnectMessage = true;
            }
        }
        /// <summary>
        /// 連線關閉
        /// </summary>
        public override void OnSvrConnectClose(bool isClientDrive)
        {
            // The loading overlay is hidden first so that neither the reconnect prompt nor the
            // disconnect message is drawn beneath it.
            if (SingletonBase<SceneManager>.Instance.IsShowHorseLoading())
            {
                SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
            }

            //如果當下正在連線中，則不需要重新連線
            if (SingletonBase<NetAgent>.Instance.AutoReconnect != null
                && SingletonBase<NetAgent>.Instance.AutoReconnect.IsNeedReconnect())
            {
                // This flag is false after a login failure, so a close caused by OnLoginAck's own
                // Disconnect does not start a second reconnect here.
                if (_isShowReConnectMessage)
                {
                    // Shows a buttonless notice, then starts the reconnect; a later connect comes
                    // back through OnSvrConnectSuccess.
                    SingletonBase<SceneManager>.Instance.ShowInfoMsgWithoutBtn(SysMsgID.ConnectedInterruptReConnecting, 2);
                    SingletonBase<NetAgent>.Instance.StartReconnectServerProc();
                }
            }
            // 表示已被K出
            else if (SingletonBase<NetAgent>.Instance.AutoReconnect != null
                && !SingletonBase<NetAgent>.Instance.AutoReconnect.IsReconnectEnable
                && _isShowReConnectMessage)
            {
                // Reconnect is disabled, so the player must confirm; the callback SwitchSceneLogin
                // returns to the login scene.
                SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.SvrConnectedInterrupt, 0, this.SwitchSceneLogin);
            }
        }
        /// <summary>
        /// 連線錯誤
        /// </summary>
        public override void OnSvrConnectError(string errorMsg)
        {
            // Same opening as OnSvrConnectClose: hide the loading overlay before any message is
            // shown.
            if (SingletonBase<SceneManager>.Instance.IsShowHorseLoading())
            {
                SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
            }

            //如果當下正在連線中，則不需要重新連線
            if (SingletonBase<NetAgent>.Instance.AutoReconnect != null
                && SingletonBase<NetAgent>.Instance.AutoReconnect.IsNeedReconnect())
            {
                if (_isShowReConnectMessage)
                {
                    SingletonBase<SceneManager>.Instance.ShowInfoMsgWithoutBtn(SysMsgID.ConnectedInterruptReConnecting, 2);
                    // Unlike the close path, the error path records the current game type before
                    // reconnecting, so the reconnect logic has it after the new login.
                    SingletonBase<NetAgent>.Instance.AutoReconnect.LastEnterGameType = Player.Instance.PlayerInfo.gameType;
                    SingletonBase<NetAgent>.Instance.StartReconnectServerProc();
                }
            }
            //表示已被K出
            else if (SingletonBase<NetAgent>.Instance.AutoReconnect != null
                && !SingletonBase<NetAgent>.Instance.AutoReconnect.IsReconnectEnable
                && _isShowReConnectMessage)
            {
                // 改成就地改成切全場斷線要求玩家一定要按確認
                SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.SvrConnectedInterrupt, 0.5f, () =>
                    {
                        // 如果是停留大廳就直接反應在此時按鈕(被擋)上
                        var sceneLogin = SingletonBase<SceneManager>.Instance.CurScene as SceneLogin;
                        // When the current scene is not the login scene, the confirmation only
                        // closes the message and no scene switch happens.
                        if (sceneLogin)
                        {
                            // Resets the login scene's button handlers so its buttons respond
                            // again after the blocking message.
                            sceneLogin.ResetSceneBtnEventDelegate();
                        }
                    });
            }
        }

        public override void ShowMessage(String sAddMessage)
        {
        }

        #region abstract

        /// <summary>
        /// 每次有連線建立的時候一定會進來這個方法
        /// 但要注意的是這個方法為數據初始化方法，
        /// 而對照函式那時確定是建立在物件存在之後，
        /// 所以要注意數據初始化會影響對照函式，
        /// 而造成找不到對照函式的 BUG
        /// </summary>
        protected override void OnInit()
        {
            // Set true on every new connection so that the close and error paths can show messages
            // again after an earlier login failure cleared the flag.
            _isShowReConnectMessage = true;

            // Sets the main command under which the sub-request codes below are delivered to the
            // two-integer handlers.
            SetReqType(NetRecvdMainCmd.PRT_REQUIRE);
            //-------------------------------------

            SetNetCbFun(NetRecvdMainCmd.PRT_NOT_DO_ANY_THING, HandlerLifePacket);
            // Main-command handlers from here on take the raw packet and must read its fields in
            // the order the server writes them.
            SetNetCbFun(NetRecvdMainCmd.PRT_SELF, HanderPlayerSelfDataCmd);
            SetNetCbFun(NetRecvdMainCmd.PRT_UPDATE_GAMETABLELIST, HanderS2CCmd);
            //-------------------------------------

            SetNetCbFun(NetRecvdMainCmd.PRT_LOGIN_EXTRA_INFO, HandlerLocaleCmd);
            SetNetCbFun(NetRecvdMainCmd.PRT_SERVER_TIME, HandlerAjustSvrTimeCmd);
            SetNetCbFun(NetRecvdMainCmd.PRT_UPDATE_DATA, HandlerUpdatePlayerDataCmd);//20 玩家資料更新回應
            SetNetCbFun(NetRecvdMainCmd.PRT_TIME_REWARD_REMAIN_TIME, HandlerTimeRewardCmd);

            SetNetCbFun(NetRecvdMainCmd.PRT_HEARTBEAT_REP, HandlerHeartbeatCmd);
            SetNetCbFun(NetRecvdMainCmd.PRT_SIGN_INFO, HandlerOnGetSignInfo);
            SetNetCbFun(NetRecvdMainCmd.PRT_RECMD_FRIEND, HandlerOnGetRecmdFriend);
            SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_SETTING, HandlerOnGetPlayerSetting);
            
            SetNetCbFun(NetRecvdMainCmd.PRT_FRIEND_SHARE, OnFriendShare);
            SetNetCbFun(NetRecvdMainCmd.PRT_UPDATE_PLAYER_MONEY, OnPlayerMoney);
            SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_QUEST, OnPlayerQuest);
            SetNetCbFun(NetRecvdMainCmd.PRT_TEACHER_GID, OnTeacherGID);
            SetNetCbFun(NetRecvdMainCmd.PRT_MYRANK_OVERTAKE, OnMyRankOvertake);
            SetNetCbFun(NetRecvdMainCmd.PRT_RANK_OVERTAKE, OnRankOvertake);
            SetNetCbFun(NetRecvdMainCmd.PRT_RANK_INFO, OnRankExData);
            SetNetCbFun(NetRecvdMainCmd.PRT_PAYMENT, OnPayment);
            SetNetCbFun(NetRecvdMainCmd.PRT_RANKST_DATA, OnRankStData);
            SetNetCbFun(NetRecvdMainCmd.PRT_WHR_OPEN_TIME, OnWHRStartEndDelayTime);

            // Sub-request handlers receive two integers, valueA and valueB, instead of a packet;
            // each handler decides what they mean.
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_BULLETIN, OnBulletin);
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_LOGIN_ACK, OnLoginAck);
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_OPTION_NEWS, OnOptionNews);
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_NEED_NICKNAME, HandlerNicknameProc);
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_ENTER_PROC, HandlerEnterProc);
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLH_STATE, OnChangePLHState);
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLH_LAST_TIME, OnPLHLastTime);
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_HHR_IS_SHOW_RED_PROMET, OnIsShowHHRRedPoint);
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_TEACHING_IS_DONE, OnTeachingIsDone);

            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLAYER_STATE, OnPlayerState);
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_APPRENTICE_QUANTITY, OnApprenticeQuantity);

            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_ACTIVITY_NOTIFY, OnActivityNotify);
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_MONTHCAKE_INFO, OnMonthInfo);
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_AUTOBET_STATE, OnAutoBetState);
            
        }

        private void HandlerNicknameProc(int valueA, int valueB)
        {

        }

        #region 20160128 玩家金錢同步
        private void OnPlayerMoney(FlashResponseBase prt)
        {
            // Overwrites the local money with the server's 64-bit value instead of adding to it.
            Player.Instance.PlayerInfo.money = prt.readC_LONGLONG();
        }
        #endregion 20160128 玩家金錢同步

        #region 20160205 玩家當日任務數量更新
        private void OnPlayerQuest(FlashResponseBase prt)
        {
            Player.Instance.PlayerQuest.OnQuest(prt);
        }
        #endregion 20160205 玩家當日任務數量更新

        #region 2016/04/22 師祖ID或師父ID更新回應
        private void OnTeacherGID(FlashResponseBase prt)
        {
            Player.Instance.PlayerFriend.OnTeacherGID(prt);
        }
        #endregion 2016/04/22 師祖ID或師父ID更新回應

        #region 2016/05/27 同步玩家排位賽實際排名
        private void OnMyRankOvertake(FlashResponseBase prt)
        {
            Player.Instance.PlayerRank.OnMyRankOvertake(prt);
        }
        #endregion 2016/05/27 同步玩家排位賽實際排名

        #region 2016/06/08 其它玩家真實排位實際排名,收到別人殺我時要同步給對方
        private void OnRankOvertake(FlashResponseBase prt)
        {
            Player.Instance.PlayerRank.OnRankOvertake(prt);
        }
        #endregion 2016/06/08 其它玩家真實排位實際排名,收到別人殺我時要同步給對方

        #region 2016/06/13 排位賽資料
        private void OnRankExData(FlashResponseBase prt)
        {
            Player.Instance.PlayerRank.OnRankExData(prt);
        }
        #endregion 2016/06/13 排位賽資料

        #region 2016/06/20玩家紅利資料
        private void OnPayment(FlashResponseBase prt)
        {
            Player.Instance.PlayerPayment.OnGetPayment(prt);
        }
        #endregion 2016/06/20玩家紅利資料

        /// <summary>
        /// 2016/08/11 排位賽連盟戰時間 stpuGetRankSTdata_SC
        /// </summary>
        /// <param name="prt"></param>
        private void OnRankStData(FlashResponseBase prt)
        {
            Player.Instance.PlayerRank.OnRankStData(prt);
        }
        private void OnWHRStartEndDelayTime(FlashResponseBase prt)
        {
            Player.Instance.PlayerGamble.OnWHRStartEndDelayTime(prt);
        }


        private void HandlerEnterProc(int valueA, int valueB)
        {
            // valueA picks the step: 31 asks for a new character, 5 means entry to the lobby, and
            // any other value is logged as a LoginException.
            switch (valueA)
            {
                case 31: //建新角色
                    FlashRequestWithStr message = new FlashRequestWithStr(NetSendCmd.CMD_FREE_FITTING_ROOM);

                    // Bytes are written in array order, so changing or reordering
                    // _iNewCharLoginData changes the request.
                    for (int i = 0; i < _iNewCharLoginData.Length; ++i)
                    {
                        message.writeByte(_iNewCharLoginData[i]);
                    }

                    SingletonBase<NetAgent>.Instance.Send(message);
                    break;
                case 5: //登入大廳
                    #region 20160205 登入Record
                    // The logged-in session event is sent before the lobby switch, so listeners
                    // run while the login scene is still current.
                    Player.Instance.PlayerSession.Event.Dispatch(SessionEventType.SESSION_LOGGED_IN);
                    #endregion 20160205 登入Record

                    SceneLogin sceneLogin = SingletonBase<SceneManager>.Instance.CurScene as SceneLogin;
                    // If the current scene is not the login scene, the event is still sent but no
                    // scene switch happens.
                    if (sceneLogin != null)
                    {
                        sceneLogin.Switch2LobbyScnne();
                    }
                    break;
                default:
                    // Unknown codes only produce an error log; the player stays on the current
                    // scene.
                    LoginException e = new LoginException(LoginExceptionNo.ENTER_PROC_FAIL, valueA);
                    Log.Error(e.Message);
                    break;
            }
        }

        /// <summary>
        /// 改變配牌說明狀態，1=false，0=true
        /// </summary>
        private void OnChangePLHState(int valueA, int valueB)
        {
            // Stores the raw integer without turning it into a bool; readers must use the mapping
            // given in the summary.
            Player.Instance.PlayerPayment.PLHState = valueA;
        }
        private void OnPLHLastTime(int valueA, int valueB)
        {
            Player.Instance.PlayerPayment.SetPLHLastTime(valueA);
        }


        /// <summary>
        /// 是否小紅點
        /// </summary>
        private void OnIsShowHHRRedPoint(int valueA, int valueB)
        {
            // Only exactly 1 shows the red point; 0 or any other value, such as 2, hides it.
            bool isShow = (valueA == 1);
            Player.Instance.PlayerLobby.SetIsShowHHRRedPoint(isShow);
        }
        /// <summary>
        /// 新手教學是否已做過
        /// </summary>
        private void OnTeachingIsDone(int valueA, int valueB)
        {
            Player.Instance.PlayerTeaching.SetTeachingIsDone(valueA);
        }

        /// <summary>
        /// 玩家狀態
        /// </summary>
        private void OnPlayerState(int valueA, int valueB)
        {
            Player.Instance.PlayerInfo.playerState = valueA;
        }

        /// <summary>
        /// 玩家徒弟數量
        /// </summary>
        private void OnApprenticeQuantity(int valueA, int valueB)
        {
            Player.Instance.PlayerFriend.apprenticeQuantity = valueA;
        }

        /// <summary>
        /// 玩家目前系統活動數量
        /// </summary>
        private void OnActivityNotify(int valueA, int valueB)
        {
            Player.Instance.PlayerActivity.OnActivityNotify(valueA);
        }

        /// <summary>
        /// 月卡資訊
        /// 2016/12/21
        /// </summary>
        private void OnMonthInfo(int valueA, int valueB)
        {
            // Both integers are passed on, unlike most handlers here, which use only valueA.
            Player.Instance.PlayerPayment.OnMonthData(valueA, valueB);
        }

        /// <summary>
        /// 自動下注狀態
        /// </summary>
        private void OnAutoBetState(int valueA, int valueB)
        {
            Player.Instance.PlayerAutoBet.SetAutoBetState(valueA);
        }
        #endregion

        #region Request
        /// <summary>
        /// 小心跳封包
        /// </summary>
        public void HandlerLifePacket(FlashResponseBase prt)
        {
            // Reports that a keep-alive packet arrived; the packet body is not read.
            SingletonBase<NetAgent>.Instance.RecLifePacket();
        }

        /// <summary>
        /// 玩家訊息
        /// </summary>
        public void HanderPlayerSelfDataCmd(FlashResponseBase prt)
        {
            Player.Instance.PlayerInfo.HandlerPlayerSelfInfo(prt);
        }

        /// <summary>
        /// S2C
        /// </summary>
        public void HanderS2CCmd(FlashResponseBase prt)
        {

        }

        /// <summary>
        /// 區域設定回應
        /// </summary>
        public void HandlerLocaleCmd(FlashResponseBase prt)
        {
            // The locale is length-prefixed: a short gives the byte count, then that many UTF
            // bytes are read, so a length of 5 reads a five-byte string.
            int len = prt.readShort();
            string locale = prt.readUTFBytes(len);

            //玩家區域
            Player.Instance.PlayerInfo.locale = locale;
        }

        /// <summary>
        /// 同步時間
        /// </summary>
        public void HandlerAjustSvrTimeCmd(FlashResponseBase prt)
        {
            uint svrTime = prt.readUint();
        }

        /// <summary>
        /// 玩家資料更新回應
        /// </summary>
        private void HandlerUpdatePlayerDataCmd(FlashResponseBase prt)
        {
            Player.Instance.PlayerInfo.HandlerUpdatePlayerInfo(prt);
        }

        /// <summary>
        /// 計時獎勵
        /// 大廳顯示玩多久了
        /// </summary>
        public void HandlerTimeRewardCmd(FlashResponseBase prt)
        {
            int rewardTime = prt.readInt();
            // Stores the server's integer as-is; any unit conversion is left to whatever reads
            // RewardTime.
            Player.Instance.PlayerReward.RewardTime = rewardTime;
        }

        /// <summary>
        /// 傳送禮物
        /// </summary>
        public void HandlerSendGiftCmd(FlashResponseBase prt)
        {

        }

        /// <summary>
        /// 心跳包
        /// </summary>
        public void HandlerHeartbeatCmd(FlashResponseBase prt)
        {
            // The leading length decides whether a time field follows; a length of 4 or less
            // leaves ServerTime unchanged.
            int len = prt.readC_int();

            if (len > 4)
            {
                uint uTime = prt.readUint();
                Player.Instance.PlayerSession.ServerTime = uTime;
            }
        }

        /// <summary>
        /// 已領簽到的獎勵
        /// </summary>
        public void HandlerOnGetSignInfo(FlashResponseBase prt)
        {
            int len = prt.readC_int();

            // As with the heartbeat, the sign fields are read only when the leading length is
            // greater than 4; otherwise the container keeps its old values.
            if (len > 4)
            {
                #region 2016/11/14 加入回來連接微服簽到資訊控制簽到視窗能不能顯示簽到
                SingletonBase<DataContainerManager>.Instance.GetDataContainer<SignContainer>().VipLevel = prt.readUnsignedShort();
                // The rate arrives as a whole number scaled by 100, so a raw 150 becomes 1.5f;
                // FriendDayRate below uses the same scaling.
                SingletonBase<DataContainerManager>.Instance.GetDataContainer<SignContainer>().VipRate = prt.readUnsignedShort() / 100f;

                SingletonBase<DataContainerManager>.Instance.GetDataContainer<SignContainer>().Days = prt.readUnsignedShort();
                SingletonBase<DataContainerManager>.Instance.GetDataContainer<SignContainer>().YYYYMMToday = prt.readUint();
                SingletonBase<DataContainerManager>.Instance.GetDataContainer<SignContainer>().FriendDayRate = prt.readUint() / 100f;
                // Once IsSignIn is true, a later packet cannot set it back to false, so a sign-in
                // done on the client survives a refresh.
                if (!SingletonBase<DataContainerManager>.Instance.GetDataContainer<SignContainer>().IsSignIn)
                {
                    SingletonBase<DataContainerManager>.Instance.GetDataContainer<SignContainer>().IsSignIn = prt.readByte() == 1;
                }
                else
                {
                    // The byte is still read and dropped so that the read position stays aligned
                    // for the IsFriendDay byte that follows.
                    prt.readByte();
                }
                SingletonBase<DataContainerManager>.Instance.GetDataContainer<SignContainer>().IsFriendDay = prt.readByte() == 1;

                #endregion
            }
        }

        /// <summary>
        /// 推薦的好友
        /// </summary>
        public void HandlerOnGetRecmdFriend(FlashResponseBase prt)
        {
            Player.Instance.PlayerFriend.OnRecmdFriend(prt);
        }

        /// <summary>
        /// 取得玩家設定音樂、音效
        /// </summary>
        public void HandlerOnGetPlayerSetting(FlashResponseBase prt)
        {
            // Volumes arrive as unsigned shorts on a 0 to 100 scale and are divided by 100 further
            // down, so a raw 80 becomes 0.8.
            Single MusicVolume = Convert.ToSingle(prt.readUnsignedShort());

            Single SoundEffectVolume = Convert.ToSingle(prt.readUnsignedShort());

            // The table count is read so the packet is consumed in the server's field order.
            UInt16 GameTable = prt.readUnsignedShort();
            for (UInt16 i = 0; i < GameTable; i++)
            {

            }

            Player.Instance.PlayerSetting.MusicVolume = MusicVolume / 100;
            Player.Instance.PlayerSetting.SoundEffectVolume = SoundEffectVolume / 100;
        }

        /// <summary>
        /// 返回蛋或鞭
        /// </summary>
        private void OnFriendShare(FlashResponseBase prt)
        {
            Player.Instance.PlayerFriend.OnFriendShare(prt);
        }

        private void OnBulletin(int valueA, int valueB)
        {
            Player.Instance.PlayerBulletin.OnBulletin(valueA, valueB);
        }
        #endregion
        #region Request

        /// <summary>
        /// 登入失敗
        /// </summary>
        private void ShowLoginFailMsg(int ACK)
        {
            // Zero means no mapped message; codes 1 to 5, 12 and 14 each pick a specific message.
            SysMsgID errorType = 0;
            switch (ACK)
            {
                case 1:
                    errorType = SysMsgID.LoginFail;
                    break;
                case 2:
                case 5:
                    errorType = SysMsgID.AuthocodOrAccFail;
                    break;
                case 3:
                    errorType = SysMsgID.DuplicateLogin;
                    break;
                case 4:
                    errorType = SysMsgID.AccLocked;
                    break;

                case 14: // 沒有這個帳號
                    errorType = SysMsgID.AccountNotExit;
                    break;

                case 12: // 請洽客服詢問
                    errorType = SysMsgID.LOCK_ACC_MSG;
                    break;
            }
            // Unmapped codes, such as 7, fall through to UnexpectedConnectFailed with the raw code
            // passed as a message argument.
            if (errorType != 0)
            {
                SingletonBase<SceneManager>.Instance.ShowInfoMsg(errorType, 0, this.SwitchSceneLogin);
            }
            else
            {
                errorType = SysMsgID.UnexpectedConnectFailed;
                SingletonBase<SceneManager>.Instance.ShowInfoMsg(errorType, 0, this.SwitchSceneLogin, new object[] { ACK });
            }
            // Clearing the flag stops the close and error callbacks, fired by the disconnect in
            // OnLoginAck, from showing a second message or reconnecting.
            _isShowReConnectMessage = false;
        }

        /// <summary>
        /// 登入失敗回應
        /// </summary>
        private void OnLoginAck(int valueA, int valueB)
        {
            Log.Error("登入失敗回應, valueA ({0}), valueB({1})", valueA, valueB);

            // A retry is tried only when auto-reconnect exists, wants a reconnect and accepts this
            // failure code; every other case shows the failure message.
            if (SingletonBase<NetAgent>.Instance.AutoReconnect != null
                && SingletonBase<NetAgent>.Instance.AutoReconnect.IsNeedReconnect())
            {
                if (SingletonBase<NetAgent>.Instance.AutoReconnect.IsRetryReconnectWhenLoginFail(valueA))
                {
                    // Cleared so that the close caused by the Disconnect below does not also start
                    // a reconnect from OnSvrConnectClose.
                    _isShowReConnectMessage = false;

                    int retryTimes = SingletonBase<NetAgent>.Instance.AutoReconnect.RetryReconnectTimes;
                    // Shows the retry count in the buttonless notice before the reconnect starts.
                    SingletonBase<SceneManager>.Instance.ShowInfoMsgWithoutBtn(SysMsgID.ConnectFailReConnecting, 2, null, retryTimes);

                    SingletonBase<NetAgent>.Instance.StartReconnectServerProc();
                }
                else
                {
                    ShowLoginFailMsg(valueA);
                }
            }
            else
            {
                ShowLoginFailMsg(valueA);
            }

            // Runs on every path, retry or not, so the failed session is closed; with the flag
            // cleared, the close callback shows no reconnect prompt.
            SingletonBase<NetAgent>.Instance.Disconnect(false);
        }

        /// <summary>
        /// 通知資訊
        /// </summary>
        private void OnOptionNews(int valueA, int valueB)
        {
            int valueAt = valueA;
            int valueBt = valueB;

            // valueA picks the counter (1 for friend notices, 2 for mail) and valueB is its new
            // total; other values of valueA are ignored.
            switch (valueAt)
            {
                case 1:
                    Player.Instance.PlayerNotify.FriendNotifySum = valueBt; //通知好友訊息數量
                    break;
                case 2:
                    Player.Instance.PlayerNotify.MailNotifySum = valueBt; //通知郵件數量
                    break;
            }
        }

        private void SwitchSceneLogin()
        {
            // The switch happens first, so the check below finds the new login scene and resets
            // its buttons.
            SingletonBase<SceneManager>.Instance.SwitchScene("login", true);

            SceneLogin sceneLogin = SingletonBase<SceneManager>.Instance.CurScene as SceneLogin;
            if (sceneLogin)
            {
                sceneLogin.ResetSceneBtnEventDelegate();
            }
        }

        #endregion
    }
}
