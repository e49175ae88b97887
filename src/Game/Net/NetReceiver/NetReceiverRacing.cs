#region Header
/**
 * NetReceiverRacing
 * 賽馬網路接收Class。
 * 
 * 
 */
#endregion Header

using UnityEngine;
using Game.Core;
using Game.Core.TcpNet;
using Game.Core.Common;
using Game.Core.Gui.Panel;
using Game.Core.Net;
using Game.Core.Scene;
using Game.Common;
using Game.Device;
using Game.Gamble;
using Game.Gui;
using Game.Gui.Panel;
using Game.Play;
using Game.Racing;
using TcpNet;
using TitanUtil;
using Game.Net.NetCmd;


namespace Game.Net.NetReceiver
{
    /// <summary>
    /// 賽馬網路接收。
    /// </summary>
    public class NetReceiverRacing : NetReceiverBase
    {
        public NetReceiverRacing()
        {
        }

        #region NetReceiverBase

        /// <summary>
        /// Hides the horse loading screen only while AutoReconnect exists and reconnecting is
        /// enabled, then sends the login request on every successful connect. It also sets
        /// _isShowReConnectMessage back to true, because ShowLoginFailMsg and the retry branch of
        /// OnLoginAck clear it, and OnSvrConnectClose only reconnects or reports while it is set.
        /// </summary>
        public override void OnSvrConnectSuccess()
        {
            if (NetAgent.Instance.AutoReconnect != null && 
                NetAgent.Instance.AutoReconnect.IsReconnectEnable)
            {
                if (SceneManager.Instance.IsShowHorseLoading())
                {
                    SceneManager.Instance.ShowHorseLoading(LoadingType.normal, false);
                }
            }

            // Login runs after both a first connect and a reconnect, so the server's reply reaches
            // OnLoginAck either way.
            NetAgent.Instance.Login();
            if (!(_isShowReConnectMessage))
            {
                _isShowReConnectMessage = true;
            }
        }

        /// <summary>
        /// Hides any horse loading screen first, then picks one of two paths. If AutoReconnect asks
        /// for a reconnect and the flag is set, it shows a 2-second message without a button and
        /// starts the reconnect. If reconnecting is disabled and the flag is set, it shows the
        /// no-network message. If AutoReconnect is null, or the flag was cleared by a login
        /// failure, neither message appears.
        /// </summary>
        public override void OnSvrConnectClose(bool isClientDrive)
        {
            if (SceneManager.Instance.IsShowHorseLoading())
            {
                SceneManager.Instance.ShowHorseLoading(LoadingType.normal, false);
            }
            if(NetAgent.Instance.AutoReconnect != null && 
                NetAgent.Instance.AutoReconnect.IsNeedReconnect())
            {
                // A false flag here means a login failure has already shown its own message or
                // started its own retry, so no second reconnect is started.
                if(_isShowReConnectMessage)
                {
                    SceneManager.Instance.ShowInfoMsgWithoutBtn(
                   SysMsgID.ConnectedInterruptReConnecting, 2.0f);
                    // The current gameType is saved before the reconnect starts; after
                    // reconnecting, HandlerEnterProc sends it back as the game type to enter.
                    NetAgent.Instance.AutoReconnect.LastEnterGameType 
                        = Game.Play.Player.Instance.PlayerInfo.gameType;
                    NetAgent.Instance.StartReconnectServerProc();
                }
            }
            else if(NetAgent.Instance.AutoReconnect != null && 
                !NetAgent.Instance.AutoReconnect.IsReconnectEnable &&
                _isShowReConnectMessage)
            {
                // The callback SwitchSceneLogin runs when the message closes and returns the
                // player to the login scene.
                SceneManager.Instance.ShowInfoMsg(
                    SysMsgID.NoNetWork, 0.0f, SwitchSceneLogin);
            }
        }

        /// <summary>
        /// errorMsg is not passed on; NetAgent decides what follows the failed connect.
        /// </summary>
        public override void OnSvrConnectError(string errorMsg)
        {
            // 连线失败
            NetAgent.Instance.DetectNetWorkBehavior();
        }

        public override void ShowMessage(string sAddMessage)
        {

        }

        /// <summary>
        /// Registers every handler this receiver serves. SetNetCbFun binds a main command to a
        /// method that reads the FlashResponseBase itself. SetReqFunc binds a sub command to a
        /// method that gets two ints, after SetReqType has been given PRT_REQUIRE. The flag starts
        /// true so that the first dropped connection can start a reconnect.
        /// </summary>
        protected override void OnInit()
        {
            _isShowReConnectMessage = true;
            this.SetReqType(NetRecvdMainCmd.PRT_REQUIRE);
            this.SetNetCbFun(NetRecvdMainCmd.PRT_NOT_DO_ANY_THING, HandlerLifePacket);
            this.SetNetCbFun(NetRecvdMainCmd.PRT_HEARTBEAT_REP, HandlerHeartbeatCmd);
            this.SetNetCbFun(NetRecvdMainCmd.PRT_UPDATE_PLAYER_MONEY, UpdatePlayerData);
            this.SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_GAMBLE_JP_MONEY, OnUpdateJpMoney);
            this.SetNetCbFun(NetRecvdMainCmd.PRT_WILL_WIN_MONEY, OnWillWinMoney);

            //获得物品/金钱/积分的讯息提醒
            this.SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_AWARD_SHOW_MSG, OnAwardShowMsg);
            this.SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_QUEST, OnPlayerQuest);

            //get overtake before self
            this.SetNetCbFun(NetRecvdMainCmd.PRT_RANK_OVERTAKE, OnRankOvertake);

            this.SetNetCbFun(NetRecvdMainCmd.PRT_MYRANK_OVERTAKE, OnMyRankOvertake);

            //self get frienship point
            this.SetNetCbFun(NetRecvdMainCmd.PRT_FRIEND_SHARE, OnFriendShare);

            this.SetNetCbFun(NetRecvdMainCmd.PRT_RANK_INFO, OnRankExData);
            this.SetNetCbFun(NetRecvdMainCmd.PRT_DUMMY_AWARD_MSG, OnShowDummyAwradMsg);
            this.SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLAYER_STATE, OnPlayerState);
            this.SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLH_STATE, OnChangePLHState);
            this.SetReqFunc(NetRecvdSubCmd.REQ_TYPE_HHR_IS_SHOW_RED_PROMET, OnIsShowHHRRedPoint);
            this.SetReqFunc(NetRecvdSubCmd.REQ_TYPE_LOGIN_ACK, OnLoginAck);
            this.SetNetCbFun(NetRecvdMainCmd.PRT_SELF, HanderPlayerSelfDataCmd);

            this.SetNetCbFun(NetRecvdMainCmd.PRT_LOGIN_EXTRA_INFO, HandlerLocaleCmd);
            this.SetNetCbFun(NetRecvdMainCmd.PRT_SERVER_TIME, HandlerAjustSvrTimeCmd);
            this.SetNetCbFun(NetRecvdMainCmd.PRT_SIGN_INFO, OnSignInfo);
            this.SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_SETTING, HandlerOnGetPlayerSetting);
            this.SetNetCbFun(NetRecvdMainCmd.PRT_RECMD_FRIEND, HandlerOnGetRecmdFriend);
            this.SetNetCbFun(NetRecvdMainCmd.PRT_CHANGEGAMETABLE, OnChangeGameTableCmd);
            this.SetNetCbFun(NetRecvdMainCmd.PRT_ENTER_GAME_TABLE_TYPE, OnEnterGameTableTypeCmd);
            this.SetNetCbFun(NetRecvdMainCmd.PRT_UPDATE_DATA, HandlerUpdatePlayerDataCmd);

            this.SetNetCbFun(NetRecvdMainCmd.PRT_WHR_OPEN_TIME, OnWHRStartEndDelayTime);

            // These sub-command handlers get their data only as the two int values and read no
            // packet bytes.
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_ENTER_PROC, HandlerEnterProc);
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_RANK_REWARD_ACK, OnRankRewardAck);
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_OPTION_NEWS, OnOptionNews);
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_BULLETIN, OnBulletin);
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_MONTHCAKE_INFO, OnMonthInfo);

            // Both kick handlers set kickToLogin, but only the GM kick switches scene at once.
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_SERVER_CLOSE_KICK, OnServerCloseKick);
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_KICK_TO_LOGIN, OnGMKickToLogin);
        }

        #endregion

        #region "heatbeat real time distance"
        /// <summary>
        /// Server 回应生存讯息。
        /// </summary>
        /// <param name="prt"></param>
        public void HandlerLifePacket(FlashResponseBase prt)
        {
            // Tells NetAgent that a keep-alive packet came in; the packet itself is not read.
            NetAgent.Instance.RecLifePacket();
        }

        /// <summary>
        /// Reads an int first and reads the server time only when it is greater than 4. For
        /// example, 5 followed by 123456 sets ServerTime to 123456, while 4 leaves ServerTime as it
        /// was and reads nothing more.
        /// </summary>
        public void HandlerHeartbeatCmd(FlashResponseBase prt)
        {
            int iStructType = prt.readC_int();
            if (iStructType > 4)
            {
                uint BroadcastSvrTmMillisec = prt.readUint();
                Game.Play.Player.Instance.PlayerSession.ServerTime
                    = BroadcastSvrTmMillisec;
            }
        }

        #endregion "heatbeat real time distance"

        /// <summary>
        /// 更新角色資料
        /// </summary>
        /// <param name="prt"></param>
        /// 
        public void UpdatePlayerData(FlashResponseBase prt)
        {
            // The 64-bit value replaces the stored money; it is not added to it.
            long totalMoney = prt.readC_LONGLONG();
            Game.Play.Player.Instance.PlayerInfo.money = totalMoney;
        }

        /// <summary>
        /// Stores the jackpot amount and, only while panel_racing is open, asks that panel to
        /// redraw it. If the panel is closed, the value waits in GambleData.
        /// </summary>
        public void OnUpdateJpMoney(FlashResponseBase prt)
        {
            // The leading byte is read only to move past it.
            prt.readByte();

            // The unsigned DWORD is cast to int without a check, so a value above 2147483647 is
            // stored as a negative number.
            int jpmoney = (int)prt.readC_DWORD();
            
            GambleData.Instance.jpmoney = jpmoney;
            if (SingletonBase<PanelManager>.Instance.PanelIsExist(
                "panel_racing"))
            {
                PanelRacing panel = SingletonBase<PanelManager>.Instance
                    .GetPanel("panel_racing") as PanelRacing;
                panel.UpdateLotteryMoney();
            }
        }

        private void OnWillWinMoney(FlashResponseBase prt)
        {
            // Kept as an unsigned 64-bit value, without the int cast used for jpmoney.
            ulong willWinMoney = prt.readC_DWORDLONG();
            GambleData.Instance.willWinMoney = willWinMoney;
        }

        /// <summary>
        /// The rest of the packet is parsed by PlayerAward, so this method reads no bytes itself.
        /// </summary>
        private void OnAwardShowMsg(FlashResponseBase prt)
        {
            // 物品、金币、积分讯息提示框
            Player.Instance.PlayerAward.OnAwardShowMsg(prt);
        }

        private void OnPlayerQuest(FlashResponseBase prt)
        {
            // 任务板
            Player.Instance.PlayerQuest.OnQuest(prt);
        }

        private void OnShowDummyAwradMsg(FlashResponseBase prt)
        {
            // 假物品、假金币讯息提示框
            Player.Instance.PlayerAward.OnShowDummyAwradMsg(prt);
        }

        /// <summary>
        /// Only valueA is used; valueB is ignored.
        /// </summary>
        private void OnPlayerState(int valueA, int valueB)
        {
            Player.Instance.PlayerInfo.playerState = valueA;
        }

        private void OnChangePLHState(int valueA, int valueB)
        {
            Player.Instance.PlayerPayment.PLHState = valueA;
        }

        /// <summary>
        /// Only a valueA of exactly 1 turns the red point on; 0, 2 or any other value turns it off.
        /// </summary>
        private void OnIsShowHHRRedPoint(int valueA, int valueB)
        {
            Player.Instance.PlayerLobby.SetIsShowHHRRedPoint(valueA == 1);
        }

        public void HanderPlayerSelfDataCmd(FlashResponseBase prt)
        {
        }

        private void HandlerLocaleCmd(FlashResponseBase prt)
        {
        }

        private void HandlerAjustSvrTimeCmd(FlashResponseBase prt)
        {
        }

        private void OnSignInfo(FlashResponseBase prt)
        {
        }

        private void HandlerOnGetPlayerSetting(FlashResponseBase prt)
        {
        }

        /// <summary>
        /// Reads the new table's server from the packet, in the fixed order the bytes arrive. The
        /// UDP fields (DWORD, BYTE, WORD) are read and dropped. Then come the address length, the
        /// port and the auth length, and after them the address and auth strings. For example,
        /// lengths 9 and 16 with port 7000 mean 9 address bytes followed by 16 auth bytes.
        /// </summary>
        private void OnChangeGameTableCmd(FlashResponseBase prt)
        {
            //UDP使用
            prt.readC_DWORD();
            prt.readC_BYTE();
            prt.readC_WORD();

            //TCP
            uint nAddrLen = (uint)prt.readC_StringLen();
            int nPort = prt.readC_WORD();
            uint nAuthLen = (uint)prt.readC_StringLen();
            string sAddr = prt.readUTFBytes((int)nAddrLen);
            string sAuth = prt.readUTFBytes((int)nAuthLen);

            // An empty address or a zero port means there is no server to change to, so the
            // current login is repeated.
            if (string.IsNullOrEmpty(sAddr) || nPort == 0)
            {
                NetAgent.Instance.Relogin();
            }
            else
            {
                ConnectedCrossServer(sAddr, nPort, sAuth);
            }
        }

        /// <summary>
        /// Works only while a connection is open: it closes it, builds a login request for the new
        /// host, and connects with that request. If no connection is open, nothing happens.
        /// </summary>
        private void ConnectedCrossServer(string ip, int port, string authCode)
        {
            if (NetAgent.Instance.IsConnected())
            {
                NetAgent.Instance.Disconnect(true);

                FlashRequestWithStr loginPrt;
                // When WebType is 2, the external-account login command is used and InGameAccount
                // is sent. Otherwise the normal command is used and sends WebType and uid. After
                // that, both requests send the same fields in the same order.
                if (Game.Play.Player.Instance.PlayerWeb.WebType == 2)
                {
                    loginPrt = new FlashRequestWithStr(NetSendCmd.CMD_VALIDLOGIN_GAMESVR_BY_EXTERNAL_ACC);
                    loginPrt.writeString(Game.Play.Player.Instance.PlayerAcc.InGameAccount.ToString());
                    loginPrt.writeString("1.0.0.0");
                    loginPrt.writeString(authCode);
                    loginPrt.writeByte(0);
                    loginPrt.writeByte(0);

                    // All three ints go out as -1, followed by the device type as a short.
                    int mac1 = -1;
                    int mac2 = -1;
                    int mac3 = -1;
                    int deviceType = GameDevice.GetLoginDeviceType();
                    loginPrt.writeInt(mac1);
                    loginPrt.writeInt(mac2);
                    loginPrt.writeInt(mac3);
                    loginPrt.writeShort(deviceType);
                }
                else
                {
                    loginPrt = new FlashRequestWithStr(NetSendCmd.CMD_VALIDLOGIN_GAMESVR);
                    loginPrt.writeShort(Game.Play.Player.Instance.PlayerWeb.WebType);
                    loginPrt.writeString(Game.Play.Player.Instance.PlayerInfo.uid);
                    loginPrt.writeString("1.0.0.0");
                    loginPrt.writeString(authCode);
                    loginPrt.writeByte(0);
                    loginPrt.writeByte(0);

                    int mac1 = -1;
                    int mac2 = -1;
                    int mac3 = -1;
                    int deviceType = GameDevice.GetLoginDeviceType();
                    loginPrt.writeInt(mac1);
                    loginPrt.writeInt(mac2);
                    loginPrt.writeInt(mac3);
                    loginPrt.writeShort(deviceType);
                }

                // The login request is handed to Connect. Only when Connect returns true are ip
                // and port passed to AutoReconnect.RecordLoignHost.
                if (NetAgent.Instance.Connect(ip, port, loginPrt))
                {
                    TitanUtil.Log.Error("[Racing] ConnectedCrossServer");
                    NetAgent.Instance.AutoReconnect.RecordLoignHost(ip, port);
                }
            }
        }

        /// <summary>
        /// Reads one byte. A value of 0 sets gameType to 0 and switches to the lobby. Any other
        /// value is accepted only while reconnecting is enabled: gameType is saved and reconnecting
        /// is switched off. If auto-bet is in the offline state, money is also zeroed and the game
        /// asks to leave. With reconnecting off, a nonzero value is only logged.
        /// </summary>
        private void OnEnterGameTableTypeCmd(FlashResponseBase prt)
        {
            int gameTable;
            gameTable = prt.readC_BYTE();
            switch(gameTable)
            {
                case 0:
                    Game.Play.Player.Instance.PlayerInfo.gameType = gameTable;
                    SceneManager.Instance.SwitchScene("lobby", true);
                    break;
                default:
                    // 目前因為一開始登入不會直接認賽馬伺服器，所以直接下大廳就是錯的，
                    // 這個時候去指定會跳出訊息(客服->指定遊戲桌)。
                    if (NetAgent.Instance.AutoReconnect.IsReconnectEnable)
                    {
                        Game.Play.Player.Instance.PlayerInfo.gameType = gameTable;
                        // HandlerEnterProc sends its enter request only while IsReconnectEnable is
                        // true.
                        NetAgent.Instance.AutoReconnect.ReconnectDisable();

                        // #2837[Cross] 傳換桌到大廳時會收到錯誤的0金額資訊，異常現象版本號：140709
                        if (Play.Player.Instance.PlayerAutoBet.autoBetState ==
                            Play.AutoBet.AutoBetState.OfflineAutoBet)
                        {
                            // The no-rank flag and the zero money are set before the leave request
                            // (values 0 and 1) goes to CommonSendAgent.
                            Game.Play.Player.Instance.PlayerLobby.isNeedShowNoRankMsg = true;
                            Game.Play.Player.Instance.PlayerInfo.money = 0;
                            SingletonBase<CommonSendAgent>.Instance
                                .RequestAction(NetSendSubCmd.ACT_TYPE_TRY_LEAVE_GAME, 0, 1);
                        }
                    }
                    else
                    {
                        TitanUtil.Log.Error("receive enter any game table, but it only enter lobbyy");
                    }
                    break;
            }
        }

        /// <summary>
        /// The whole packet is parsed by PlayerInfo.
        /// </summary>
        private void HandlerUpdatePlayerDataCmd(FlashResponseBase prt)
        {
            Game.Play.Player.Instance.PlayerInfo.HandlerUpdatePlayerInfo(prt);
        }

        private void OnWHRStartEndDelayTime(FlashResponseBase prt)
        {
            Game.Play.Player.Instance.PlayerGamble.OnWHRStartEndDelayTime(prt);
        }

        /// <summary>
        /// Used only while reconnecting: it asks to re-enter the game type saved in
        /// OnSvrConnectClose and the table stored as LastGameTableID. Outside a reconnect, the sub
        /// command is ignored.
        /// </summary>
        private void HandlerEnterProc(int valueA, int valueB)
        {
            if (NetAgent.Instance.AutoReconnect.IsReconnectEnable)
            {
                Game.Play.Player.Instance.PlayerLobby.SendEnterGameTableReq(
                    NetAgent.Instance.AutoReconnect.LastEnterGameType,
                    NetAgent.Instance.AutoReconnect.LastGameTableID);
            }
        }

        /// <summary>
        /// Only valueA is passed on as the reward result.
        /// </summary>
        private void OnRankRewardAck(int valueA, int valueB)
        {
            Game.Play.Player.Instance.PlayerRank.OnGetRankRewardResponse(valueA);
        }

        private void OnOptionNews(int valueA, int valueB)
        {
        }

        /// <summary>
        /// Both values are passed on unchanged.
        /// </summary>
        private void OnBulletin(int valueA, int valueB)
        {
            Game.Play.Player.Instance.PlayerBulletin.OnBulletin(valueA, valueB);
        }

        private void OnMonthInfo(int valueA, int valueB)
        {
            Player.Instance.PlayerPayment.OnMonthData(valueA, valueB);
        }
        
        /// <summary>
        /// Only sets the flags; unlike OnGMKickToLogin, it does not switch scene or show a message
        /// here.
        /// </summary>
        private void OnServerCloseKick(int valueA, int valueB)
        {
            NetAgent.Instance.isServerCloseKick = true;
            NetAgent.Instance.kickToLogin = true;
        }

        /// <summary>
        /// Sets the flags, switches to the login scene at once, then shows the stop message with no
        /// callback.
        /// </summary>
        private void OnGMKickToLogin(int valueA, int valueB)
        {
            NetAgent.Instance.isGMKick = true;
            NetAgent.Instance.kickToLogin = true;
            SceneManager.Instance.SwitchScene("login", true);
            SceneManager.Instance.ShowInfoMsg(SysMsgID.ConnectionStop, 0.0f);

        }

        private void HandlerOnGetRecmdFriend(FlashResponseBase prt)
        {
        }

        private void OnRankOvertake(FlashResponseBase prt)
        {
            Player.Instance.PlayerRank.OnRankOvertake(prt);
        }

        private void OnMyRankOvertake(FlashResponseBase prt)
        {
            Player.Instance.PlayerRank.OnMyRankOvertake(prt);
        }

        private void OnFriendShare(FlashResponseBase prt)
        {
            Player.Instance.PlayerFriend.OnFriendShare(prt);
        }

        private void OnRankExData(FlashResponseBase prt)
        {
            Player.Instance.PlayerRank.OnRankExData(prt);
        }

        /// <summary>
        /// Turns a login error code into a message, and every message returns to login when closed.
        /// For example, codes 2 and 5 both show AuthocodOrAccFail, and 12 shows LOCK_ACC_MSG. A
        /// code not listed, such as 7, shows UnexpectedConnectFailed with 7 passed as an extra
        /// argument. Clearing the flag at the end keeps OnSvrConnectClose from adding its own
        /// reconnect or no-network message.
        /// </summary>
        private void ShowLoginFailMsg(int ACK)
        {
            // 0 means no case below matched.
            SysMsgID msg = 0;
            switch (ACK)
            {
                case 1:
                    msg = SysMsgID.LoginFail;
                    break;
                case 2://驗證碼或帳號錯誤     
                case 5: //gameToken驗證失敗
                    msg = SysMsgID.AuthocodOrAccFail;
                    break;
                case 3://重複登入
                    msg = SysMsgID.DuplicateLogin;
                    break;
                case 4://帳號鎖定
                    msg = SysMsgID.AccLocked;
                    break;
                case 14:
                    msg = SysMsgID.AccountNotExit;//"账号异常";
                    break;
                #region "封殺帳號"
                case 12:
                    msg = SysMsgID.LOCK_ACC_MSG;
                    break;
                #endregion "封殺帳號"

            }
            if(msg != 0)
            {
                SceneManager.Instance.ShowInfoMsg(msg, 0.0f, SwitchSceneLogin);
            }
            else
            {
                msg = SysMsgID.UnexpectedConnectFailed;
                SceneManager.Instance.ShowInfoMsg(msg , 0.0f, SwitchSceneLogin, ACK);
            }
            _isShowReConnectMessage = false;
        }


        #region PlayerSelf

        /// <summary>
        /// Handles the server's login reply. If a reconnect is in progress and
        /// IsRetryReconnectWhenLoginFail accepts valueA, it clears the flag, shows a 2-second
        /// message with the retries left (RetryReconnectTimes), and starts reconnecting. Otherwise
        /// it shows the login error. In both cases the connection is closed at the end.
        /// </summary>
        private void OnLoginAck(int valueA, int valueB) // 玩家登入回覆
        {
            Log.Error("登入失敗回應, valueA ({0}), valueB({1})", valueA, valueB);
            if(NetAgent.Instance.AutoReconnect != null &&
                NetAgent.Instance.AutoReconnect.IsNeedReconnect())
            {
                if(NetAgent.Instance.AutoReconnect.IsRetryReconnectWhenLoginFail(valueA))
                {
                    _isShowReConnectMessage = false;
                    int iRemainRetryReconnectTimes 
                        = NetAgent.Instance.AutoReconnect.RetryReconnectTimes;
                    SceneManager.Instance.ShowInfoMsgWithoutBtn(
                        SysMsgID.ConnectFailReConnecting,
                        2.0f,
                        null,
                        iRemainRetryReconnectTimes);
                        NetAgent.Instance.StartReconnectServerProc();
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
            // Runs on every path. If this close reaches OnSvrConnectClose, the flag already
            // cleared above stops a second reconnect from starting there.
            NetAgent.Instance.Disconnect(false);
        }
        #endregion

        /// <summary>
        /// Callback for messages that should leave for the login scene when closed.
        /// </summary>
        private void SwitchSceneLogin()
        {
            SceneManager.Instance.SwitchScene("login", true);
        }
    }
}
