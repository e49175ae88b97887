#region Header
/**
 * NetReceiverTeaching
 * 教学关卡。
 * 
 * 
 */
#endregion Header

using System.Collections.Generic;
using UnityEngine;
using Game.Core;
using Game.Core.TcpNet;
using Game.Core.Common;
using Game.Core.Data;
using Game.Core.Gui.Panel;
using Game.Core.Net;
using Game.Core.Scene;
using Game.Common;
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
    /// 教学关卡
    /// </summary>
    public class NetReceiverTeaching : NetReceiverBase
    {
        public NetReceiverTeaching()
        {
        }

        #region NetReceiverBase

        /// <summary>
        /// Same connect handling as the racing receiver: it hides the horse loading screen only
        /// while reconnecting, always sends the login, and sets _isShowReConnectMessage back to
        /// true so later closes can reconnect or report again.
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

            NetAgent.Instance.Login();
            if (!(_isShowReConnectMessage))
            {
                _isShowReConnectMessage = true;
            }
        }

        /// <summary>
        /// If AutoReconnect asks for a reconnect and the flag is set, it saves gameType and starts
        /// reconnecting. If reconnecting is disabled, it shows the no-network message. With a null
        /// AutoReconnect, or the flag cleared by a failed login, nothing is shown.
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
                if(_isShowReConnectMessage)
                {
                    SceneManager.Instance.ShowInfoMsgWithoutBtn(
                   SysMsgID.ConnectedInterruptReConnecting, 2.0f);
                    NetAgent.Instance.AutoReconnect.LastEnterGameType 
                        = Game.Play.Player.Instance.PlayerInfo.gameType;
                    NetAgent.Instance.StartReconnectServerProc();
                }
            }
            else if(NetAgent.Instance.AutoReconnect != null && 
                !NetAgent.Instance.AutoReconnect.IsReconnectEnable &&
                _isShowReConnectMessage)
            {
                SceneManager.Instance.ShowInfoMsg(
                    SysMsgID.NoNetWork, 0.0f, SwitchSceneLogin);
            }
        }

        /// <summary>
        /// errorMsg is not passed on; NetAgent handles the failed connect.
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
        /// Registers a smaller set than the racing receiver, including the race-data packets that
        /// are parsed here. Packet handlers read the FlashResponseBase; sub-command handlers get
        /// two ints under PRT_REQUIRE.
        /// </summary>
        protected override void OnInit()
        {
            _isShowReConnectMessage = true;
            this.SetReqType(NetRecvdMainCmd.PRT_REQUIRE);
            this.SetNetCbFun(NetRecvdMainCmd.PRT_NOT_DO_ANY_THING, HandlerLifePacket);
            this.SetNetCbFun(NetRecvdMainCmd.PRT_HEARTBEAT_REP, OnHeartBeatReply);
            this.SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_GAMBLE_JP_RANK, DismantlingPacketByType);
            this.SetNetCbFun(NetRecvdMainCmd.PRT_RACING_PROCESS_DATAS, OnSetRacingData);
            this.SetNetCbFun(NetRecvdMainCmd.PRT_RACING_END_DATAS, OnSetRacingFinalData);

            //任務板
            this.SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_QUEST, OnPlayerQuest);

            this.SetNetCbFun(NetRecvdMainCmd.PRT_WHR_OPEN_TIME, OnWHRStartEndDelayTime);

            // 玩家登入回覆
            this.SetReqFunc(NetRecvdSubCmd.REQ_TYPE_LOGIN_ACK, OnLoginAck);
            this.SetReqFunc(NetRecvdSubCmd.REQ_TYPE_TIMEREWARD, OnTimeReward);

            this.SetReqFunc(NetRecvdSubCmd.REQ_TYPE_SERVER_CLOSE_KICK, OnServerCloseKick);
			this.SetReqFunc(NetRecvdSubCmd.REQ_TYPE_KICK_TO_LOGIN, OnGMKickToLogin);
        }

        #endregion

        #region "heatbeat"

        /// <summary>
        /// Server 回应生存讯息
        /// </summary>
        /// <param name="prt"></param>
        private void HandlerLifePacket(FlashResponseBase prt)
        {
            // Tells NetAgent that a keep-alive packet came in.
            NetAgent.Instance.RecLifePacket();
        }

        /// <summary>
        /// The server time is read and stored only when the first int is greater than 4; a value of
        /// 4 or less leaves ServerTime unchanged.
        /// </summary>
        private void OnHeartBeatReply(FlashResponseBase prt)
        {
            int ack = prt.readC_int();
            if (ack > 4)
            {
                uint BroadcastSvrTmMillisec = prt.readUint();
                Game.Play.Player.Instance.PlayerSession.ServerTime
                    = BroadcastSvrTmMillisec;
            }
        }

        #endregion "heatbeat"

        #region "Teach Server 回应每10局是否为节点"
        /// <summary>
        /// The first byte picks which block of ten groups this packet fills. A value of 1 also
        /// clears the earlier data first. Then 10 groups of 6 bytes (60 bytes) are read, each
        /// stored under the group's key with ranks 1 to 6. The key is zgroupId + (racingId - 1) *
        /// 10, so racingId 3 fills keys 21 to 30.
        /// </summary>
        private void OnSetRacingData(FlashResponseBase prt)
        {
            int racingId = prt.readByte();
            if (racingId == 1)
            {
                SingletonBase<DataContainerManager>.Instance.
                    GetDataContainer<RacingData>().InitDiffDatas();             
            }
            // Reads must stay in group order and then rank order, matching the byte layout of the
            // packet.
            for (int zgroupId = 1; zgroupId <= 10; ++zgroupId)
            {
                Dictionary<int,int> zData = new Dictionary<int, int>() ;
                for (int rankId = 1; rankId <= 6; ++rankId)
                {
                    int diff = prt.readByte();
                    zData.Add(rankId, diff);
                }
                int _zGroupId = zgroupId+(racingId-1)*10;
                SingletonBase<DataContainerManager>.Instance.
                    GetDataContainer<RacingData>().SetDiffZData(_zGroupId, zData);
            }

        }
        #endregion"Teach Server 回应每10局是否为节点"

        #region"EdgeData"
      
        /// <summary>
        /// Reads six bytes, one per rank from 1 to 6, and stores them as the final set in
        /// RacingData.
        /// </summary>
        private void OnSetRacingFinalData(FlashResponseBase prt)
        {
            Dictionary<int, int> finalZData = new Dictionary<int, int>();
            for (int rankId = 1; rankId <= 6; ++rankId)
            {
                int diff = prt.readByte();
                finalZData.Add(rankId, diff);
            }
            SingletonBase<DataContainerManager>.Instance.
                    GetDataContainer<RacingData>().SetFinalDiffZData(finalZData);
        }
        #endregion "计算最高赔率"


        /// <summary>
        /// 任務板
        /// </summary>
        /// <param name="prt"></param>
        private void OnPlayerQuest(FlashResponseBase prt)
        {
            Player.Instance.PlayerQuest.OnQuest(prt);
        }

        #region "分解封包"
        /// <summary>
        /// 从packet中分解资料
        /// </summary>
        /// <param name="prt"></param>
        private void DismantlingPacketByType(FlashResponseBase prt)
        {
            // Only passes the packet on.
            GetPacketFromSvr(prt);
        }

        /// <summary>
        /// 獲取伺服器回傳的封包
        /// </summary>
        /// <param name="prt"></param>
        private void GetPacketFromSvr(FlashResponseBase prt)
        {
            // The first byte says how the rest is laid out. Only type 6 is parsed; for any other
            // type the remaining bytes are left unread.
            int _packetType = prt.readByte();
            switch (_packetType)
            {
                case 6:
                    GetJPAndRank(prt);
                    break;
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Reads 14 bytes in order: six lottery numbers, six in-game ranks, the racing type and the
        /// lottery type. Because lotteryNumber is cleared first, it always holds exactly this
        /// packet's six numbers.
        /// </summary>
        private void GetJPAndRank(FlashResponseBase prt)
        {
            GambleData res = GambleData.Instance;

            res.lotteryNumber.Clear();
            for (int i = 0; i < 6; i += 1)
            {
                int num = prt.readByte();
                res.lotteryNumber.Add(num);
            }
            
            // A first number of 0 means the bet panel is not updated. The panel is updated only if
            // panel_bet exists as a PanelBetUICtrl.
            if (res.lotteryNumber[0] != 0)
            {
                var panel = SingletonBase<PanelManager>.Instance.GetPanel("panel_bet") as PanelBetUICtrl;
                if (panel != null)
                {
                    panel.ShowLotterNum();
                }
            }
            string p = string.Empty;
            for (int row = 0; row < 6; row += 1)
            {
                // Each rank byte is handed to SetInGameRank in arrival order.
                int read = prt.readByte();
                
                res.SetInGameRank(read);
                p += read + ",";
            }
            res.SetRacingType(prt.readByte());
            res.SetLotteryType(prt.readByte());
        }

        private void OnWHRStartEndDelayTime(FlashResponseBase prt)
        {
            Game.Play.Player.Instance.PlayerGamble.OnWHRStartEndDelayTime(prt);
        }

        /// <summary>
        /// Same code-to-message mapping as the racing receiver: codes 1, 2/5, 3, 4, 14 and 12 have
        /// their own messages. Any other code shows UnexpectedConnectFailed with the code attached.
        /// Clearing the flag stops OnSvrConnectClose from adding its own message.
        /// </summary>
        private void ShowLoginFailMsg(int ACK)
        {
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
        /// Retries only when a reconnect is in progress and IsRetryReconnectWhenLoginFail accepts
        /// valueA; otherwise it shows the login error. In both cases it closes the connection at
        /// the end.
        /// </summary>
        private void OnLoginAck(int valueA, int valueB) // 玩家登入回覆
        {
            Log.Error("登入失敗回應, valueA ({0}), valueB({1})", valueA, valueB);
            if (NetAgent.Instance.AutoReconnect != null &&
                NetAgent.Instance.AutoReconnect.IsNeedReconnect())
            {
                if (NetAgent.Instance.AutoReconnect.IsRetryReconnectWhenLoginFail(valueA))
                {
                    // Cleared so that the close caused at the end cannot start a second reconnect
                    // in OnSvrConnectClose.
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
            NetAgent.Instance.Disconnect(false);
        }


		/// <summary>
		/// valueA is stored as the reward time and valueB as the reward money. Both are set before
		/// SetRewardEndTime and OnUpdateRewardMoney are called.
		/// </summary>
		private void OnTimeReward(int valueA, int valueB)
        {
            GambleData.Instance.rewardTime = valueA;
            GambleData.Instance.rewardMoney = valueB;
            GambleData.Instance.SetRewardEndTime();
            Game.Play.Player.Instance.PlayerReward.OnUpdateRewardMoney();
        }

        #endregion

        /// <summary>
        /// Only sets the kick flags; no scene change happens here.
        /// </summary>
        private void OnServerCloseKick(int valueA, int valueB)
        {
            NetAgent.Instance.isServerCloseKick = true;
            NetAgent.Instance.kickToLogin = true;
        }

        /// <summary>
        /// Sets the flags, switches to the login scene at once, then shows the stop message without
        /// a callback.
        /// </summary>
        private void OnGMKickToLogin(int valueA, int valueB)
        {
            NetAgent.Instance.isGMKick = true;
            NetAgent.Instance.kickToLogin = true;
            SceneManager.Instance.SwitchScene("login", true);
            SceneManager.Instance.ShowInfoMsg(SysMsgID.ConnectionStop, 0.0f);

        }

        /// <summary>
        /// Callback for the login-failure and no-network messages.
        /// </summary>
        private void SwitchSceneLogin()
        {
            SceneManager.Instance.SwitchScene("login", true);
        }
    }
}
