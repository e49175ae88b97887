/*
 * Handles server packets for the horse-race gambling client and drives reconnects when the
 * connection is lost. OnInit maps two kinds of traffic to handlers: main commands, whose handlers
 * read a FlashResponseBase field by field in wire order, and request sub commands, whose handlers
 * receive two integers. Most handlers store the data in shared singletons (Player, GambleData, the
 * RacingData container) and then refresh the PanelHHRBet returned by GetPanelHHRBet. The
 * _isShowReConnectMessage flag links the connection callbacks with login handling: the
 * login-failure paths clear it, and successful connects set it again.
 */
using Game.Common;
using Game.Core.Common;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Core.TcpNet;
using Game.Gamble;
using Game.Play;
using Game.Play.Info;
using Game.Racing;
using TcpNet;
using System.Collections.Generic;
using Game.Core.Data;
using Game.Core.Web;
using Game.Core.Audio;
using Game.Net.NetCmd;
using Game.Scene;
using Game.Table.Define;

namespace Game.Net.NetReceiver
{
    public class NetReceiverHHRGamble : Core.Net.NetReceiverBase
    {
        public NetReceiverHHRGamble()
        {
        }
        public override void OnSvrConnectSuccess()
        {
            // The loading screen is switched back to the normal type only when auto-reconnect
            // exists, is enabled and the horse loading screen is already up; the login below is
            // sent in every case.
            if (NetAgent.Instance.AutoReconnect != null &&
                NetAgent.Instance.AutoReconnect.IsReconnectEnable &&
                SceneManager.Instance.IsShowHorseLoading())
            {
                SceneManager.Instance.ShowHorseLoading(LoadingType.normal);
            }

            // A login is sent on every successful connect, reconnects included, so OnLoginAck or
            // HandlerEnterProc is what the server answers with next.
            NetAgent.Instance.Login();
            // Sets the flag again after ShowLoginFailMsg or the retry path in OnLoginAck cleared
            // it, so the next disconnect can show the reconnect message and start reconnecting
            // again.
            if (!_isShowReConnectMessage)
            {
                _isShowReConnectMessage = true;
            }
        }

        /// <summary>
        /// Three outcomes. If a reconnect is needed and the flag is set, a two-second message is
        /// shown and reconnecting starts. If no reconnect is needed and auto-reconnect is disabled,
        /// a no-network message returns the player to login. Otherwise nothing is shown, including
        /// when AutoReconnect is null or when a login failure has already cleared the flag.
        /// </summary>
        public override void OnSvrConnectClose(bool isClientDrive)
        {
            if (SceneManager.Instance.IsShowHorseLoading())
            {
                SceneManager.Instance.ShowHorseLoading(LoadingType.normal);
            }

            if (NetAgent.Instance.AutoReconnect != null &&
                NetAgent.Instance.AutoReconnect.IsNeedReconnect())
            {
                if (_isShowReConnectMessage)
                {
                    SceneManager.Instance.ShowInfoMsgWithoutBtn(SysMsgID.ConnectedInterruptReConnecting, 2f);
                    // Records the current game type before the reconnect starts, because
                    // HandlerEnterProc reads LastEnterGameType to send the enter-table request for
                    // the same table once the player is back in.
                    NetAgent.Instance.AutoReconnect.LastEnterGameType = Player.Instance.PlayerInfo.gameType;
                    NetAgent.Instance.StartReconnectServerProc();
                }
            }
            else
            {
                if (NetAgent.Instance.AutoReconnect != null &&
                    !NetAgent.Instance.AutoReconnect.IsReconnectEnable)
                {
                    if (_isShowReConnectMessage)
                    {
                        SceneManager.Instance.ShowInfoMsg(SysMsgID.NoNetWork, 0f, SwitchSceneLogin);
                    }
                }
            }
        }

        /// <summary>
        /// Connection errors only trigger NetAgent's network check; no message or scene change
        /// happens here.
        /// </summary>
        public override void OnSvrConnectError(string errorMsg)
        {
            NetAgent.Instance.DetectNetWorkBehavior();
        }

        public override void ShowMessage(string sAddMessage)
        {
        }

        /// <summary>
        /// Sets the flag to true so the first disconnect can show its reconnect message.
        /// PRT_REQUIRE is set as the request type, and the sub commands registered with SetReqFunc
        /// further down go to two-integer OnReqFunc handlers. Each other main command is bound to
        /// one ResponseFun.
        /// </summary>
        protected override void OnInit()
        {
            _isShowReConnectMessage = true;
            SetReqType(NetRecvdMainCmd.PRT_REQUIRE);

            SetNetCbFun(NetRecvdMainCmd.PRT_NOT_DO_ANY_THING, new ResponseFun(HandlerLifePacket));
            SetNetCbFun(NetRecvdMainCmd.PRT_HEARTBEAT_REP, new ResponseFun(OnHeartBeatReply));
            // These five main commands share one handler, which reads a leading type byte to pick
            // the parser, so each of their packets begins with that byte.
            SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_GAMBLE, new ResponseFun(DismantlingPacketByType));

            SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_GAMBLE_EX, new ResponseFun(DismantlingPacketByType));
            SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_GAMBLE_JP_RANK, new ResponseFun(DismantlingPacketByType));
            SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_GAMBLE_JP_MONEY, new ResponseFun(DismantlingPacketByType));
            SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_INFO_PANEL, new ResponseFun(DismantlingPacketByType));

            SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_GAMBLE_ODDS, new ResponseFun(OnGambleOdds));
            SetNetCbFun(NetRecvdMainCmd.PRT_UPDATE_PLAYER_MONEY, new ResponseFun(OnPlayerMoney));
            SetNetCbFun(NetRecvdMainCmd.PRT_RACING_PROCESS_DATAS, new ResponseFun(OnSetRacingData));
            SetNetCbFun(NetRecvdMainCmd.PRT_RACING_END_DATAS, new ResponseFun(OnSetRacingFinalData));
            SetNetCbFun(NetRecvdMainCmd.PRT_WILL_WIN_MONEY, new ResponseFun(OnWillWinMoney));
            SetNetCbFun(NetRecvdMainCmd.PRT_CHANGEGAMETABLE, new ResponseFun(OnChangeGameTableCmd));
            SetNetCbFun(NetRecvdMainCmd.PRT_ENTER_GAME_TABLE_TYPE, new ResponseFun(OnEnterGameTableTypeCmd));
            SetNetCbFun(NetRecvdMainCmd.PRT_PAYMENT, new ResponseFun(OnPayment));
            SetNetCbFun(NetRecvdMainCmd.PRT_VIP_INFO, new ResponseFun(OnVipInfo));
            SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_AWARD_SHOW_MSG, new ResponseFun(OnAwardShowMsg));
            SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_QUEST, new ResponseFun(OnPlayerQuest));
            SetNetCbFun(NetRecvdMainCmd.PRT_RANK_OVERTAKE, new ResponseFun(OnRankOvertake));
            SetNetCbFun(NetRecvdMainCmd.PRT_MYRANK_OVERTAKE, new ResponseFun(OnMyRankOvertake));
            SetNetCbFun(NetRecvdMainCmd.PRT_FRIEND_SHARE, new ResponseFun(OnFriendShare));
            SetNetCbFun(NetRecvdMainCmd.PRT_RANK_INFO, new ResponseFun(OnRankExData));
            SetNetCbFun(NetRecvdMainCmd.PRT_GET_BIND_TOKEN, new ResponseFun(OnBindTokenRep));
            SetNetCbFun(NetRecvdMainCmd.PRT_DUMMY_AWARD_MSG, new ResponseFun(OnShowDummyAwradMsg));
            SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_SETTING, new ResponseFun(HandlerOnGetPlayerSetting));
            SetNetCbFun(NetRecvdMainCmd.PRT_SELF, new ResponseFun(HanderPlayerSelfDataCmd));
            SetNetCbFun(NetRecvdMainCmd.PRT_LOGIN_EXTRA_INFO, new ResponseFun(HandlerLocaleCmd));
            SetNetCbFun(NetRecvdMainCmd.PRT_SERVER_TIME, new ResponseFun(HandlerAjustSvrTimeCmd));
            SetNetCbFun(NetRecvdMainCmd.PRT_SIGN_INFO, new ResponseFun(OnSignInfo));
            SetNetCbFun(NetRecvdMainCmd.PRT_RECMD_FRIEND, new ResponseFun(HandlerOnGetRecmdFriend));
            SetNetCbFun(NetRecvdMainCmd.PRT_UPDATE_DATA, new ResponseFun(HandlerUpdatePlayerDataCmd));
            SetNetCbFun(NetRecvdMainCmd.PRT_WHR_OPEN_TIME, new ResponseFun(OnWHRStartEndDelayTime));

            // ask, request
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_TIMEREWARD, new OnReqFunc(OnTimeReward));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_RACING_REMAIN, new OnReqFunc(OnRacingRemain));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PHOTO_NUMBER, new OnReqFunc(OnSmallPhotoShow));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_BET_STATE, new OnReqFunc(OnChangeStakeValue));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLAYER_STATE, new OnReqFunc(OnPlayerState));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_BET_DATA, new OnReqFunc(OnAddBet));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_HHR_LAST_BET_QUANTITY, new OnReqFunc(OnShowBetQuantity));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_HHR_START_RACING, new OnReqFunc(OnStartHHRRacing));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_HHR_SHOW_CAN_NOT_START_MSG, new OnReqFunc(OnShowCanNotStartMsg));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_HHR_CONSOLATION_PRIZE, new OnReqFunc(OnConsolationPrize));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLH_SHOW_PANEL, new OnReqFunc(OnShowPLHPanel));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLH_STATE, new OnReqFunc(OnChangePLHState));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLH_LAST_TIME, new OnReqFunc(OnPLHLastTime));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLH_SHOW_REWARD_RATE, new OnReqFunc(OnCallBackShowRewardRate));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLH_PAYMENT_VALUE, new OnReqFunc(OnPaymentDoneShowMsg));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLH_CAN_GET_REWARD, new OnReqFunc(OnPLHCallBackGetRewardDone));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_HHR_SHOW_EXPLAN, new OnReqFunc(OnShowExplan));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_HHR_IS_SHOW_RED_PROMET, new OnReqFunc(OnIsShowHHRRedPoint));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_LOGIN_ACK, new OnReqFunc(OnLoginAck));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_QUEST_REWARD_RESPONSE, new OnReqFunc(OnQuestAck));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_TIME_REWARD_CLOSE, new OnReqFunc(OnCloseTimeReward));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_CLIENT_SYS_MSG, new OnReqFunc(OnShowSysMsg));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_SERVER_WILL_CLOSE_CAN_NOT_BET, new OnReqFunc(OnServerWillCloseCanNotBetMsg));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_ACTIVITY_NOTIFY, new OnReqFunc(OnActivityNotify));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_MONTHCAKE_INFO, new OnReqFunc(OnMonthInfo));

            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_SERVER_CLOSE_KICK, new OnReqFunc(OnServerCloseKick));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_KICK_TO_LOGIN, new OnReqFunc(OnGMKickToLogin));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_ENTER_PROC, new OnReqFunc(HandlerEnterProc));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_OPTION_NEWS, new OnReqFunc(OnOptionNews));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_BULLETIN, new OnReqFunc(OnBulletin));
        }

        #region NetCb functions
        /// <summary>
        /// The payload is not read; the packet only tells NetAgent that the connection is still
        /// alive.
        /// </summary>
        private void HandlerLifePacket(TcpNet.FlashResponseBase prt)
        {
            NetAgent.Instance.RecLifePacket();
        }

        private void OnHeartBeatReply(TcpNet.FlashResponseBase prt)
        {
            // The first field is a byte count, and the server time is read only when that count is
            // greater than 4. For example, a count of 4 leaves ServerTime unchanged, while a count
            // of 8 reads a uint into it.
            int numOfBytes = prt.readC_int();
            if (numOfBytes > 4)
            {
                uint svrTime = prt.readUint();
                Player.Instance.PlayerSession.ServerTime = svrTime;
            }
        }

        private void DismantlingPacketByType(TcpNet.FlashResponseBase prt)
        {
            // Unknown types and the two sync types do no further reading, so the rest of those
            // packets is left unread.
            int dismantlingType = prt.readByte();
            switch (dismantlingType)
            {
                case (int)TQD_S2G_COMMON_REP_TYPE.DS2GCRT_ENTER_GAMBLE_LOBBY_ACK:
                    CanStartGamble(prt);
                    break;
                // Both reward acks go to the same method, which receives dismantlingType so it can
                // tell the two apart.
                case (int)TQD_S2G_COMMON_REP_TYPE.DS2GCRT_TOGO_REWARD_ACK:
                    Player.Instance.PlayerReward.OnGetTimeRewardPackage(prt, dismantlingType);
                    break;
                case (int)TQD_S2G_COMMON_REP_TYPE.DS2GCRT_FILL_SPECIAL_REWARD_ACK:
                    Player.Instance.PlayerReward.OnGetTimeRewardPackage(prt, dismantlingType);
                    break;
                case (int)TQD_S2G_COMMON_REP_TYPE.DS2GCRT_GET_JACKPOT_AND_RANK_ACK:
                    GetJPAndRank(prt);
                    break;
                case (int)TQD_S2G_COMMON_REP_TYPE.DS2GCRT_SYNC_REWARDMAXTIME:
                    break;
                case (int)TQD_S2G_COMMON_REP_TYPE.DS2GCRT_SYNC_MAILDATA:
                    break;
                case (int)TQD_S2G_COMMON_REP_TYPE.DS2GCRT_GET_PLAYER_INFO:
                    GetPlayerInfoAndShow(prt);
                    break;
            }
        }

        /// <summary>
        /// Only the type byte of this ack is read. Setting the state to bet comes before
        /// NewGameInit, so the panel starts its new round with the player already in the betting
        /// state.
        /// </summary>
        private void CanStartGamble(TcpNet.FlashResponseBase prt)
        {
            Player.Instance.PlayerInfo.playerState = PlayerInfo.PlayerState.bet;

            GetPanelHHRBet().NewGameInit();
        }

        private void GetJPAndRank(TcpNet.FlashResponseBase prt)
        {
            GambleData gambleData = GambleData.Instance;
            // The packet body is 14 bytes: six skipped bytes, six in-game rank bytes passed to
            // SetInGameRank in the order received, then one racing-type byte and one lottery-type
            // byte. The first six still have to be read so that the following fields line up.
            for (int i = 0; i < 6; i++)
            {
                prt.readByte();
            }
            string strIngameRank = string.Empty;            
            for (int i = 0; i < 6; i++)
            {
                int tmpInGameRank = prt.readByte();
                gambleData.SetInGameRank(tmpInGameRank);
                strIngameRank = strIngameRank + tmpInGameRank + ",";
            }
            int currRacingType = prt.readByte();
            int currLotteryType = prt.readByte();
            gambleData.SetRacingType(currRacingType); 
            gambleData.SetLotteryType(currLotteryType);

        }

        private void GetPlayerInfoAndShow(TcpNet.FlashResponseBase prt)
        {
            PlayerInfo playerInfo = Player.Instance.PlayerInfo;
            // The fields are read in the fixed order and widths the server sends; exp is narrowed
            // to int, and the two ranks are cast from a DWORD to int.
            playerInfo.lv = (uint)prt.readC_WORD();
            playerInfo.exp = (int)prt.readC_DWORDLONG();
            playerInfo.maxMoney = prt.readC_LONGLONG();
            playerInfo.maxWinJpMoney = prt.readC_DWORDLONG();
            playerInfo.friendRank = (int)prt.readC_DWORD();
            playerInfo.worldRank = (int)prt.readC_DWORD();
            playerInfo.PhotoNum = prt.readByte();
            // Tells the current scene that the player-info sub scene has its data.
            SceneManager.Instance.CurScene.SubSceneIsDone(SceneNameDefine.SUB_SCENE_PLAYERINFO);
        }

        private void OnGambleOdds(TcpNet.FlashResponseBase prt)
        {
            // Keys are built in the order the odds arrive: six singles ("1" to "6") followed by
            // the 15 pairs with i less than j ("1|2" … "1|6", "2|3" … "5|6"). That gives 21
            // unsigned shorts per packet.
            List<string> allKeys = new List<string>();
            // single
            for (int i = 0; i < 6; i++)
            {
                string tmpKey = (i + 1).ToString();
                allKeys.Add(tmpKey);
            }
            // couple
            for (int i = 1; i <= 5; i++)
            {
                for (int j = i + 1; j <= 6; j++)
                {
                    string tmpKey = string.Format("{0}|{1}", i, j);
                    allKeys.Add(tmpKey);
                }
            }
            for (int i = 0; i < allKeys.Count; i++)
            {
                int shortOdd = prt.readUnsignedShort();
                // Raw values are in hundredths. For example, 1234 becomes 12.34 and is stored as
                // 12.3 after rounding, while any raw value of 10000 or more (100.0 or above) is
                // capped to 99.9.
                float odd = shortOdd / 100.0f;
                if (odd >= 100)
                    odd = 99.9f;

                GambleData.Instance.odds[allKeys[i]] = (float)System.Math.Round(odd, 1);
            }
            GetPanelHHRBet().ShowOdds();
        }

        private void OnPlayerMoney(TcpNet.FlashResponseBase prt)
        {

            // Money is read as a signed 64-bit value and shown on the bet panel right away.
            Player.Instance.PlayerInfo.money = prt.readC_LONGLONG();
            GetPanelHHRBet().ShowThePanelMoney();
        }

        private void OnSetRacingData(TcpNet.FlashResponseBase prt)
        {
            // diffZ is a segment index, and only segment 1 clears the stored data before filling
            // it. Each packet carries 10 rows of 6 bytes, and row i is stored under i + (diffZ -
            // 1) * 10. For example, diffZ 1 fills keys 1–10, and diffZ 3 fills keys 21–30.
            int diffZ = prt.readByte();
            if (diffZ == 1)
            {
                DataContainerManager.Instance.GetDataContainer<RacingData>().InitDiffDatas();
            }
            for (int i = 1; i <= 10; i++)
            {
                Dictionary<int, int> diffData = new Dictionary<int, int>();
                for (int j = 1; j <= 6; j++)
                {                    
                    int block = prt.readByte();
                    diffData.Add(j, block);
                }
                int realDiffZ = i + (diffZ - 1) * 10;
                DataContainerManager.Instance.GetDataContainer<RacingData>().SetDiffZData(realDiffZ, diffData);
            }
        }

        private void OnSetRacingFinalData(TcpNet.FlashResponseBase prt)
        {
            // The final result is a single row of six bytes keyed 1 to 6, stored separately from
            // the per-segment rows.
            Dictionary<int, int> diffData = new Dictionary<int, int>();
            for (int i = 1; i <= 6; i++)
            {
                int block = prt.readByte();
                diffData.Add(i, block);
            }
            DataContainerManager.Instance.GetDataContainer<RacingData>().SetFinalDiffZData(diffData);
        }

        private void OnWillWinMoney(TcpNet.FlashResponseBase prt)
        {
            // The amount is read unsigned and only stored; nothing is refreshed here.
            ulong willWinMoney = prt.readC_DWORDLONG();
            GambleData.Instance.willWinMoney = willWinMoney;
        }
        #endregion // Net CB functions

        #region Req functions
        private void OnTimeReward(int valueA, int valueB)
        {
            // Both fields are assigned before SetRewardEndTime and the reward UI update run.
            GambleData.Instance.rewardTime = valueA;
            GambleData.Instance.rewardMoney = valueB;
            GambleData.Instance.SetRewardEndTime();
            Player.Instance.PlayerReward.OnUpdateRewardMoney();
        }

        private void OnRacingRemain(int valueA, int valueB)
        {
            valueA++;  //Server傳回來是0-5, 轉為1-6
            // The state goes back to Normal before the panel is asked to start the race with the
            // 1-based value, and then the waiting loading screen is shown.
            Player.Instance.PlayerInfo.playerState = PlayerInfo.PlayerState.Normal;
            GetPanelHHRBet().AskStartHHRGamble(valueA);
            SceneManager.Instance.ShowHorseLoading(LoadingType.waiting, true);
        }

        private void OnSmallPhotoShow(int valueA, int valueB)
        {
            Player.Instance.PlayerInfo.PhotoNum = valueA;
            GetPanelHHRBet().ShowSmallPhoto(Player.Instance.PlayerInfo.PhotoNum);
        }

        private void OnChangeStakeValue(int valueA, int valueB)
        {
            GambleData.Instance.SetBetValue(valueA);
            GetPanelHHRBet().ShowStakeValue();
        }

        private void OnPlayerState(int valueA, int valueB)
        {
            // The raw server value is stored as the player state with no mapping.
            Player.Instance.PlayerInfo.playerState = valueA;
        }

        private void OnAddBet(int valueA, int valueB)
        {
            // Only valueB, the amount passed to the add-bet effect, is used.
            GetPanelHHRBet().ShowAddBetEffect(valueB);
        }

        private void OnShowBetQuantity(int valueA, int valueB)
        {
            // The free-bet count is kept in GambleData and shown on the panel.
            GambleData.Instance.lastFreeBetQuantity = valueA;
            GetPanelHHRBet().ShowLastBetQuantity(valueA);
        }

        private void OnStartHHRRacing(int valueA, int valueB)
        {
            GetPanelHHRBet().StartHHRRacing();
        }

        private void OnShowCanNotStartMsg(int valueA, int valueB)
        {

        }

        private void OnConsolationPrize(int valueA, int valueB)
        {
            GambleData.Instance.consolationPrize = valueA;
        }
        private void OnShowPLHPanel(int valueA, int valueB)
        {
            // Both values go to the payment panel, and then the lucky-horse payment sub scene is
            // marked done.
            Player.Instance.PlayerPayment.ShowPanel(valueA, valueB);

            SceneManager.Instance.CurScene.SubSceneIsDone(SceneNameDefine.SUB_SCENE_PAYMENT_LUCKY_HORSE);
        }
        private void OnChangePLHState(int valueA, int valueB)
        {
            Player.Instance.PlayerPayment.PLHState = valueA;
        }
        private void OnPLHLastTime(int valueA, int valueB)
        {
            Player.Instance.PlayerPayment.SetPLHLastTime(valueA);
        }
        private void OnCallBackShowRewardRate(int valueA, int valueB)
        {
            // valueA is passed on as the reward id and valueB as the times count.
            int id = (int)valueA;
            int times = (int)valueB;
            Player.Instance.PlayerPayment.CallBackTryAskRewardRate(id, times);
        }
        private void OnPaymentDoneShowMsg(int valueA, int valueB)
        {
            int id = (int)valueA;
            int times = (int)valueB;
            Player.Instance.PlayerPayment.OnPaymentDone(id, times);
        }
        private void OnPLHCallBackGetRewardDone(int valueA, int valueB)
        {
            Player.Instance.PlayerPayment.OnPLHCallBackGetRewardDone();
        }

        private void OnShowExplan(int valueA, int valueB)
        {
            GetPanelHHRBet().ShowExplan();
        }

        private void OnIsShowHHRRedPoint(int valueA, int valueB)
        {
            // Only exactly 1 shows the red point; every other value hides it.
            bool isShow = valueA == 1;
            Player.Instance.PlayerLobby.SetIsShowHHRRedPoint(isShow);
        }

        private PanelHHRBet GetPanelHHRBet()
        {
            // The as cast gives null when the panel returned is not a PanelHHRBet, and every
            // caller here uses the result directly, so those handlers need the bet panel to exist.
            PanelHHRBet panelHHRBet = PanelManager.Instance.GetPanel(Gui.Panel.PanelNameDefine.PANEL_HHRBET) as PanelHHRBet;
            return panelHHRBet;
        }

        private void OnChangeGameTableCmd(TcpNet.FlashResponseBase prt)
        {
            // Read order on the wire: seat dword, game-type byte, a word, the host string length,
            // the port word and the auth-code string length. Both strings follow after all of
            // these, so the lengths must be read first.
            int seatId = (int)prt.readC_DWORD();
            int gameType = prt.readC_BYTE();
            int buffLogingNameLen = prt.readC_WORD();

            uint opCode1Len = (uint)prt.readC_StringLen();
            int svrPort = prt.readC_WORD();
            uint opCode3Len = (uint)prt.readC_StringLen();
            string svrHost = prt.readUTFBytes((int)opCode1Len);
            string authCode = prt.readUTFBytes((int)opCode3Len);
            // An empty host or a port of 0 means there is no cross-server target, so the client
            // logs in again to its current server instead.
            if (string.IsNullOrEmpty(svrHost) || svrPort == 0)            
                NetAgent.Instance.Relogin();
            else
                ConnectedCrossServer(svrHost, svrPort, authCode);  
   
        }

        /// <summary>
        /// Runs only while connected; otherwise it does nothing, not even a relogin. The current
        /// link is closed first, then a login request for the new server is built and sent with
        /// Connect. WebType 2 sends the in-game account through the external-account command; every
        /// other WebType sends the WebType and uid. Both send the version string, auth code, two
        /// zero bytes, three unknown device codes and the device type.
        /// </summary>
        private void ConnectedCrossServer(string ip, int port, string authCode)
        {
            if (NetAgent.Instance.IsConnected())
            {
                NetAgent.Instance.Disconnect(true);
                FlashRequestWithStr flashRequestWithStr;
                switch (Player.Instance.PlayerWeb.WebType)
                {
                    case 2:
                        flashRequestWithStr = new FlashRequestWithStr(NetSendCmd.CMD_VALIDLOGIN_GAMESVR_BY_EXTERNAL_ACC);
                        //不填uid的，由server判断
                        flashRequestWithStr.writeString(Player.Instance.PlayerAcc.InGameAccount.ToString());
                        flashRequestWithStr.writeString("1.0.0.0");
                        flashRequestWithStr.writeString(authCode);

                        flashRequestWithStr.writeByte(0);
                        flashRequestWithStr.writeByte(0);

                        int deviceMcc = (int)Game.Device.GameDevice.GameDeviceMCC.mcc_unknow;                        
                        int deviceMnc = (int)Game.Device.GameDevice.GameDeviceMNC.mnc_unknow;
                        int integ = (int)Game.Device.GameDevice.GameDeviceInteg.integ_unknow;
                        int devicetype = Game.Device.GameDevice.GetLoginDeviceType();

                        flashRequestWithStr.writeInt(deviceMcc);
                        flashRequestWithStr.writeInt(deviceMnc);
                        flashRequestWithStr.writeInt(integ);
                        flashRequestWithStr.writeShort(devicetype);
                        break;
                    default://FB
                        flashRequestWithStr = new FlashRequestWithStr(NetSendCmd.CMD_VALIDLOGIN_GAMESVR);
                        flashRequestWithStr.writeShort(Player.Instance.PlayerWeb.WebType);
                        flashRequestWithStr.writeString(Player.Instance.PlayerInfo.uid);
                        flashRequestWithStr.writeString("1.0.0.0");
                        flashRequestWithStr.writeString(authCode);

                        flashRequestWithStr.writeByte(0);
                        flashRequestWithStr.writeByte(0);

                        int mcc = (int)Game.Device.GameDevice.GameDeviceMCC.mcc_unknow;
                        int mnc = (int)Game.Device.GameDevice.GameDeviceMNC.mnc_unknow;
                        int inte = (int)Game.Device.GameDevice.GameDeviceInteg.integ_unknow;
                        int deviceType = Game.Device.GameDevice.GetLoginDeviceType();

                        flashRequestWithStr.writeInt(mcc);
                        flashRequestWithStr.writeInt(mnc);
                        flashRequestWithStr.writeInt(inte);
                        flashRequestWithStr.writeShort(deviceType);
                        break;
                }

                // The host is recorded for auto-reconnect only when Connect reports success, so a
                // later reconnect goes to the cross server.
                if (NetAgent.Instance.Connect(ip, port, flashRequestWithStr))
                {
                    TitanUtil.Log.Error("[HHRGamble] ConnectedCrossServer");
                    NetAgent.Instance.AutoReconnect.RecordLoignHost(ip, port);
                }
            }
        }

        private void OnEnterGameTableTypeCmd(TcpNet.FlashResponseBase prt)
        {
            // A lobby type stores the game type and switches to the lobby scene. Any other table
            // type is accepted only while reconnect is enabled: storing it and disabling reconnect
            // ends the reconnect phase once the player is back at that table. Otherwise it is only
            // logged.
            int gameType = prt.readC_BYTE();
            switch (gameType)
            {
                case TableTypeDefine.LOBBY:
                    {
                        Player.Instance.PlayerInfo.gameType = gameType;
                        SceneManager.Instance.SwitchScene(SceneNameDefine.MAIN_SCENE_LOBBY, true);
                    }
                    break;
                default:
                    {
                        if (NetAgent.Instance.AutoReconnect.IsReconnectEnable)
                        {
                            Player.Instance.PlayerInfo.gameType = gameType;
                            NetAgent.Instance.AutoReconnect.ReconnectDisable();
                        }
                        else
                        {
                            TitanUtil.Log.Error("receive enter any game table, but it only enter lobbyy");
                        }
                    }
                    break;
            }

        }

        private void OnPayment(TcpNet.FlashResponseBase prt)
        {
            Player.Instance.PlayerPayment.OnGetPayment(prt);
        }

        private void OnVipInfo(TcpNet.FlashResponseBase prt)
        {
            Player.Instance.PlayerVip.OnPlayerVip(prt);
        }

        private void OnAwardShowMsg(TcpNet.FlashResponseBase prt)
        {
            Player.Instance.PlayerAward.OnAwardShowMsg(prt);
        }

        private void OnPlayerQuest(TcpNet.FlashResponseBase prt)
        {
            Player.Instance.PlayerQuest.OnQuest(prt);
        }

        private void OnRankOvertake(TcpNet.FlashResponseBase prt)
        {
            Player.Instance.PlayerRank.OnRankOvertake(prt);
        }

        private void OnMyRankOvertake(TcpNet.FlashResponseBase prt)
        {
            Player.Instance.PlayerRank.OnMyRankOvertake(prt);
        }

        private void OnFriendShare(TcpNet.FlashResponseBase prt)
        {
            Player.Instance.PlayerFriend.OnFriendShare(prt);
        }

        private void OnRankExData(TcpNet.FlashResponseBase prt)
        {
            Player.Instance.PlayerRank.OnRankExData(prt);
        }

        private void OnWHRStartEndDelayTime(TcpNet.FlashResponseBase prt)
        {
            Player.Instance.PlayerGamble.OnWHRStartEndDelayTime(prt);
        }

        private void OnShowDummyAwradMsg(TcpNet.FlashResponseBase prt)
        {
            Player.Instance.PlayerAward.OnShowDummyAwradMsg(prt);
        }

        private void ShowLoginFailMsg(int ACK)
        {
            // msgID starts at 0 and acts as "no mapping". Any ACK not listed falls to
            // UnexpectedConnectFailed, with the raw ACK passed as a message argument. Every path
            // returns to the login scene.
            SysMsgID msgID = 0;
            switch ((REQ_RESPONSE_CONDITION)ACK)
            {
                case REQ_RESPONSE_CONDITION.FAIL:
                    msgID = SysMsgID.LoginFail;
                    break;
                case REQ_RESPONSE_CONDITION.AUTHOCODE_RESULT_FAIL:
                case REQ_RESPONSE_CONDITION.APPVERSION_RESULT_FAIL:
                    msgID = SysMsgID.AuthocodOrAccFail;
                    break;
                case REQ_RESPONSE_CONDITION.DUPLICATE:
                    msgID = SysMsgID.DuplicateLogin;
                    break;
                case REQ_RESPONSE_CONDITION.SUCCEEDBUTACCONIT:
                    msgID = SysMsgID.AccLocked;
                    break;
                case REQ_RESPONSE_CONDITION.ACCOUNT_NOT_EXIT: //判斷是否有註冊帳號
                    msgID = SysMsgID.AccountNotExit;
                    break;
                case REQ_RESPONSE_CONDITION.RESULT_LOCK_ACC_FAIL:
                    msgID = SysMsgID.LOCK_ACC_MSG;
                    break;
            }

            if (msgID != 0)
            {
                SceneManager.Instance.ShowInfoMsg(msgID, 0, SwitchSceneLogin);
            }
            else
            {
                msgID = SysMsgID.UnexpectedConnectFailed;
                SceneManager.Instance.ShowInfoMsg(msgID, 0, SwitchSceneLogin, ACK);
            }

            // Clearing the flag stops OnSvrConnectClose from showing a reconnect message or
            // starting a reconnect for the disconnect that follows a failed login.
            _isShowReConnectMessage = false;
        }

        private void OnLoginAck(int valueA, int valueB)
        {
            TitanUtil.Log.Error("登入失敗回應, valueA ({0}), valueB({1})", valueA, valueB);
            // In reconnect mode, AutoReconnect decides from valueA whether to retry. A retry
            // clears the flag, so the close caused by the Disconnect below does not start a second
            // reconnect, and shows the retry count. Every path ends with Disconnect(false).
            if (NetAgent.Instance.AutoReconnect != null &&
                NetAgent.Instance.AutoReconnect.IsNeedReconnect())
            {
                if (NetAgent.Instance.AutoReconnect.IsRetryReconnectWhenLoginFail(valueA))
                {
                    _isShowReConnectMessage = false;
                    int retryReconnectTimes = NetAgent.Instance.AutoReconnect.RetryReconnectTimes;
                    SceneManager.Instance.ShowInfoMsgWithoutBtn(SysMsgID.ConnectFailReConnecting, 2f, null, retryReconnectTimes);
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

            NetAgent.Instance.Disconnect(false);
        }

        private void OnQuestAck(int valueA, int valueB)
        {
            Player.Instance.PlayerQuest.OnQuestAck(valueA, valueB);
        }

        private void OnCloseTimeReward(int valueA, int valueB)
        {
            Player.Instance.PlayerReward.OnCloseReward();
        }

        private void OnShowSysMsg(int valueA, int valueB)
        {
            // valueA is cast directly to a SysMsgID.
            SceneManager.Instance.ShowInfoMsg((SysMsgID)valueA);
        }

        private void OnServerWillCloseCanNotBetMsg(int valueA, int valueB)
        {
            // valueA is passed as the argument shown in the maintenance message.
            SceneManager.Instance.ShowInfoMsg(SysMsgID.ServerFixCanNotBet, 0, null, valueA);
        }

        private void OnActivityNotify(int valueA, int valueB)
        {
            Player.Instance.PlayerActivity.OnActivityNotify(valueA);
        }

        private void OnMonthInfo(int valueA, int valueB)
        {
            Player.Instance.PlayerPayment.OnMonthData(valueA, valueB);
        }

        private void OnServerCloseKick(int valueA, int valueB)
        {
            // Only the kick flags are set here; unlike the GM kick, there is no scene switch or
            // message.
            NetAgent.Instance.isServerCloseKick = true;
            NetAgent.Instance.kickToLogin = true;
        }

        private void OnGMKickToLogin(int valueA, int valueB)
        {
            // The flags are set before the switch to login, and the message is shown after the
            // switch.
            NetAgent.Instance.isGMKick = true;
            NetAgent.Instance.kickToLogin = true;
            SceneManager.Instance.SwitchScene(SceneNameDefine.MAIN_SCENE_LOGIN, true);
            SceneManager.Instance.ShowInfoMsg(SysMsgID.ConnectionStop);
        }

        public void HandlerOnGetPlayerSetting(TcpNet.FlashResponseBase prt)
        {
        }

        public void HanderPlayerSelfDataCmd(TcpNet.FlashResponseBase prt)
        {
        }

        private void HandlerLocaleCmd(TcpNet.FlashResponseBase prt)
        {
        }

        private void HandlerAjustSvrTimeCmd(TcpNet.FlashResponseBase prt)
        {
        }

        private void OnSignInfo(TcpNet.FlashResponseBase prt)
        {
        }

        private void HandlerOnGetRecmdFriend(TcpNet.FlashResponseBase prt)
        {
        }

        private void HandlerUpdatePlayerDataCmd(TcpNet.FlashResponseBase prt)
        {
            Player.Instance.PlayerInfo.HandlerUpdatePlayerInfo(prt);
        }

        private void HandlerEnterProc(int valueA, int valueB)
        {
            // Sends the enter-table request again using the game type that OnSvrConnectClose
            // recorded before reconnecting.
            Player.Instance.PlayerLobby.SendEnterGameTableReq(NetAgent.Instance.AutoReconnect.LastEnterGameType, 0);
        }

        private void OnOptionNews(int valueA, int valueB)
        {

        }

        private void OnBulletin(int valueA, int valueB)
        {

        }

        /// <summary>
        /// Passed as the callback of the login-failure and no-network messages, so closing them
        /// returns to the login scene.
        /// </summary>
        private void SwitchSceneLogin()
        {
            SceneManager.Instance.SwitchScene(SceneNameDefine.MAIN_SCENE_LOGIN, true);
        }

        private void OnBindTokenRep(TcpNet.FlashResponseBase prt)
        {
            // The token is always read, keeping the read order fixed. A status of 0 stores it and
            // continues the Facebook bind; any other value shows the bind failure message.
            int ok = prt.readC_BYTE();
            ulong token = prt.readC_DWORDLONG();
            if (ok == 0)
            {
                Player.Instance.PlayerInfo.BindToken = token;
                WebManager.Instance.HandledFacebookBindProc();
            }
            else
            {
                SceneManager.Instance.ShowInfoMsg(SysMsgID.BindTokenFail);
            }
        }

        #endregion // Req functions
    }
}
