/*
 * Routes incoming server packets for the betting game into game state, player subsystems and the
 * bet panel, and reacts to connection events. OnInit binds each main command to a packet handler,
 * and each sub command of the request type to a handler that takes two integers. Packet handlers
 * read fields in wire order, so every read must match the server layout or later fields shift.
 * Most handlers store values into GambleData, PlayerInfo or a Player subsystem, then refresh the
 * "panel_bet" panel if it is loaded. The _isShowReConnectMessage flag links connection close,
 * login acknowledgement and login failure, deciding whether a dropped connection reconnects or
 * shows a message.
 */
using Game.Common;
using Game.Core.Common;
using Game.Core.Data;
using Game.Core.Gui.Panel;
using Game.Core.Net;
using Game.Core.Scene;
using Game.Core.Web;
using Game.Device;
using Game.Gamble;
using Game.Gui.Panel;
using Game.Play;
using Game.Play.AutoBet;
using Game.Play.Award;
using Game.Play.Friend;
using Game.Play.Info;
using Game.Play.Payment;
using Game.Play.Reward;
using Game.Racing;
using System;
using System.Collections.Generic;
using TitanUtil;
using UnityEngine;
using Game.Core.TcpNet;
using Game.Net.NetCmd;

namespace Game.Net.NetReceiver
{
	using TcpNet;

	public class NetReceiverGamble : NetReceiverBase
	{
		public NetReceiverGamble()
		{
		}

        /// <summary>
        /// Runs after the socket connects. It hides the horse loading screen only while
        /// auto-reconnect is enabled and the screen is showing, then sends the login request; the
        /// reply arrives through OnLoginAck.
        /// </summary>
        public override void OnSvrConnectSuccess()
        {
            if (SingletonBase<NetAgent>.Instance.AutoReconnect != null
                                            && SingletonBase<NetAgent>.Instance.AutoReconnect.IsReconnectEnable
                                            && SingletonBase<SceneManager>.Instance.IsShowHorseLoading())
            {
                SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
            }
            SingletonBase<NetAgent>.Instance.Login(); 
            // Re-arms the flag that a failed login clears, so that a later connection close can
            // again trigger reconnect handling.
            if (_isShowReConnectMessage == false)
            {
                _isShowReConnectMessage = true;
            }
        }

        /// <summary>
        /// Handles a closed connection. If auto-reconnect reports a reconnect is needed and the
        /// flag is set, it shows a two-second notice, saves the current game type and starts
        /// reconnecting. If reconnecting is disabled and the flag is set, it shows the no-network
        /// message, whose callback returns to the login scene. With the flag cleared by a login
        /// failure, neither branch acts.
        /// </summary>
        public override void OnSvrConnectClose(bool isClientDrive)
        {
            if (SingletonBase<SceneManager>.Instance.IsShowHorseLoading())
            {
                SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
            }

            if(SingletonBase<NetAgent>.Instance.AutoReconnect != null
                        && SingletonBase<NetAgent>.Instance.AutoReconnect.IsNeedReconnect())
            {
                if(_isShowReConnectMessage == true)
                {
                    SingletonBase<SceneManager>.Instance.ShowInfoMsgWithoutBtn(SysMsgID.ConnectedInterruptReConnecting, 2.0f);
                    // The game type is saved before the reconnect starts, because HandlerEnterProc
                    // sends it back to the server after the new login.
                    SingletonBase<NetAgent>.Instance.AutoReconnect.LastEnterGameType = SingletonBase<Player>.Instance.PlayerInfo.gameType;
                    SingletonBase<NetAgent>.Instance.StartReconnectServerProc();
                }
            }
            else if (SingletonBase<NetAgent>.Instance.AutoReconnect != null
                        && SingletonBase<NetAgent>.Instance.AutoReconnect.IsReconnectEnable == false && _isShowReConnectMessage == true)
            {
                SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.NoNetWork, 0.0f, SwitchSceneLogin);
            }
        }

        /// <summary>
        /// A connection error leaves the flag and scene untouched and only asks NetAgent to inspect
        /// the network state.
        /// </summary>
        public override void OnSvrConnectError(string errorMsg)
        {
            SingletonBase<NetAgent>.Instance.DetectNetWorkBehavior();
        }

		/// <summary>
		/// 顯示訊息
		/// </summary>
		/// <param name="sAddMessage"></param>
		public override void ShowMessage(string sAddMessage)
		{
			
		}

		#region protected
		/// <summary>
		/// Registers every handler. The flag starts true so that the first dropped connection may
		/// reconnect.
		/// </summary>
		protected override void OnInit()
		{
            _isShowReConnectMessage = true;

            // PRT_REQUIRE packets carry a sub command and two integers. The SetReqFunc entries map
            // those sub commands to handlers taking valueA and valueB. The SetNetCbFun entries map
            // main commands to handlers that read the packet themselves.
            SetReqType(NetRecvdMainCmd.PRT_REQUIRE);
            //Q字头1
            SetNetCbFun(NetRecvdMainCmd.PRT_NOT_DO_ANY_THING, HandlerLifePacket);
            SetNetCbFun(NetRecvdMainCmd.PRT_HEARTBEAT_REP, OnHeartBeatReply);
            SetNetCbFun(NetRecvdMainCmd.PRT_UPDATE_PLAYER_MONEY, OnPlayerMoney);
            // Both gamble commands, plus the JP rank, JP money, rank history and info panel
            // commands, share DismantlingPacketByType. That handler picks the real handler from a
            // leading byte.
            SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_GAMBLE, DismantlingPacketByType);
            SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_GAMBLE_EX, DismantlingPacketByType);
            SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_GAMBLE_ODDS, OnGambleOdds);
            SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_GAMBLE_JP_RANK, DismantlingPacketByType);
            SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_GAMBLE_JP_MONEY, DismantlingPacketByType);
            SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_RANK_HISTORY, DismantlingPacketByType);
            SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_INFO_PANEL, DismantlingPacketByType);
            SetNetCbFun(NetRecvdMainCmd.PRT_GAMBLE_HORSEID, OnGambleHorseId);
            SetNetCbFun(NetRecvdMainCmd.PRT_NOW_GAMBLE_LAST_TIME, OnShowGambleNowTime);
            SetNetCbFun(NetRecvdMainCmd.PRT_AUTO_BET_DATA, OnAutoBet);
            SetNetCbFun(NetRecvdMainCmd.PRT_RACING_PROCESS_DATAS, OnSetRacingData);
            SetNetCbFun(NetRecvdMainCmd.PRT_RACING_END_DATAS, OnSetRacingFinalData);
            //Q字头2
            SetNetCbFun(NetRecvdMainCmd.PRT_PAYMENT, OnPayment);
            SetNetCbFun(NetRecvdMainCmd.PRT_MDP_CREATE, OnMobileDevicePaymentCreate);
            SetNetCbFun(NetRecvdMainCmd.PRT_MDP_FINISH, OnMobileDevicePaymentFinish);
            SetNetCbFun(NetRecvdMainCmd.PRT_WHR_HORSE_INFO_SESSION_TEXT, OnShowWHRHorseInfoSessionText);
            SetNetCbFun(NetRecvdMainCmd.PRT_WHR_JP_MONEY, OnUpdateWHRJpMoney);
            SetNetCbFun(NetRecvdMainCmd.PRT_WHR_CALL_BACK_BET_DATA, OnWHRCallBackBetData);
            SetNetCbFun(NetRecvdMainCmd.PRT_CHANGEGAMETABLE, OnChangeGameTableCmd);
            SetNetCbFun(NetRecvdMainCmd.PRT_ENTER_GAME_TABLE_TYPE, OnEnterGameTableTypeCmd);
            SetNetCbFun(NetRecvdMainCmd.PRT_VIP_INFO, OnVipInfo);
            SetNetCbFun(NetRecvdMainCmd.PRT_WILL_WIN_MONEY, OnWillWinMoney);
            SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_AWARD_SHOW_MSG, OnAwardShowMsg);
            SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_QUEST, OnPlayerQuest);
            SetNetCbFun(NetRecvdMainCmd.PRT_SEND_FRIENDLIST_RANK, OnRankData);
            SetNetCbFun(NetRecvdMainCmd.PRT_RANK_INFO, OnRankExData);
            SetNetCbFun(NetRecvdMainCmd.PRT_RANK_OVERTAKE, OnRankOvertake);
            SetNetCbFun(NetRecvdMainCmd.PRT_MYRANK_OVERTAKE, OnMyRankOvertake);             
            SetNetCbFun(NetRecvdMainCmd.PRT_FRIEND_SHARE, OnFriendShare);
            SetNetCbFun(NetRecvdMainCmd.PRT_RANKST_DATA, OnRankStData);
            SetNetCbFun(NetRecvdMainCmd.PRT_DUMMY_AWARD_MSG, OnShowDummyAwradMsg);
            //未字符异动        
            SetNetCbFun(NetRecvdMainCmd.PRT_SELF, HanderPlayerSelfDataCmd);
            SetNetCbFun(NetRecvdMainCmd.PRT_LOGIN_EXTRA_INFO, HandlerLocaleCmd);
            SetNetCbFun(NetRecvdMainCmd.PRT_SERVER_TIME, HandlerAjustSvrTimeCmd);
            SetNetCbFun(NetRecvdMainCmd.PRT_SIGN_INFO, OnSignInfo);
            SetNetCbFun(NetRecvdMainCmd.PRT_UPDATE_DATA, HandlerUpdatePlayerDataCmd);            
            SetNetCbFun(NetRecvdMainCmd.PRT_RECMD_FRIEND, HandlerOnGetRecmdFriend);
            SetNetCbFun(NetRecvdMainCmd.PRT_GET_BIND_TOKEN, OnBindTokenRep);
            SetNetCbFun(NetRecvdMainCmd.PRT_WHR_OPEN_TIME, OnWHRStartEndDelayTime);
            //--------------
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_TIMEREWARD, new OnReqFunc(OnTimeReward));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_RACING_REMAIN, new OnReqFunc(OnRacingRemain));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_BULLETIN, new OnReqFunc(OnBulletin));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PHOTO_NUMBER, new OnReqFunc(OnSmallPhotoShow));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLAYER_STATE, new OnReqFunc(OnPlayerState));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_BET_STATE, new OnReqFunc(OnplayerBetState));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_AUTO_BET_ENABLE_STATE, new OnReqFunc(OnCheckAutoBetEnableState));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_BET_DATA, new OnReqFunc(OnAddBet));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_OPTION_NEWS, new OnReqFunc(OnOptionNews));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_SHOW_APPRAISE_PANEL, new OnReqFunc(OnShowAppraisePanel));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLH_SHOW_PANEL, new OnReqFunc(OnShowPLHPanel));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLH_STATE, new OnReqFunc(OnChangePLHState));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLH_LAST_TIME, new OnReqFunc(OnPLHLastTime));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLH_SHOW_REWARD_RATE, new OnReqFunc(OnCallBackShowRewardRate));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLH_PAYMENT_VALUE, new OnReqFunc(OnPaymentDoneShowMsg));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLH_CAN_GET_REWARD, new OnReqFunc(OnPLHCallBackGetRewardDone));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_LOGIN_ACK, new OnReqFunc(OnLoginAck));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_QUEST_REWARD_RESPONSE, new OnReqFunc(OnQuestAck));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_TIME_REWARD_CLOSE, new OnReqFunc(OnCloseTimeReward));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_CLIENT_SYS_MSG, new OnReqFunc(OnShowSysMsg));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_SERVER_WILL_CLOSE_CAN_NOT_BET, new OnReqFunc(OnServerWillCloseCanNotBetMsg));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_ACTIVITY_NOTIFY, new OnReqFunc(OnActivityNotify));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_MONTHCAKE_INFO, new OnReqFunc(OnMonthInfo));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_SERVER_CLOSE_KICK, new OnReqFunc(OnServerCloseKick));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_KICK_TO_LOGIN, new OnReqFunc(OnGMKickToLogin));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_AUTOBET_STATE, new OnReqFunc(OnAutoBetState));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_ENTER_PROC, new OnReqFunc(HandlerEnterProc));
            SetReqFunc(NetRecvdSubCmd.REQ_TYPE_RANK_REWARD_ACK, new OnReqFunc(OnRankRewardAck));
        }
        //=================================================
        private void HandlerLifePacket(FlashResponseBase prt)
        {
            NetAgent.Instance.RecLifePacket();
        }

        private void HandlerOnGetRecmdFriend(FlashResponseBase prt)
        {
            Player.Instance.PlayerFriend.OnRecmdFriend(prt);
        }

        /// <summary>
        /// Reads a result byte, then a 64-bit token; the token is read even on failure. Result 0
        /// stores the token and continues the Facebook binding, while any other value shows the
        /// bind failure message.
        /// </summary>
        private void OnBindTokenRep(FlashResponseBase prt)
        {
            int rs = prt.readC_BYTE();
            ulong bindToken = prt.readC_DWORDLONG();
            if (rs == 0)
            {
                Player.Instance.PlayerInfo.BindToken = bindToken;
                SingletonBase<WebManager>.Instance.HandledFacebookBindProc();
            }
            else
            {
                SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.BindTokenFail, 0f);
            }
        }

        /// <summary>
        /// Only a time type above 4 is followed by a server time field. For example, type 5 reads a
        /// uint into PlayerSession.ServerTime, while type 4 or below reads nothing more and keeps
        /// the stored time.
        /// </summary>
        private void OnHeartBeatReply(FlashResponseBase prt)
        {
            int timeType = prt.readC_int();
            if (timeType > 4)
            {
                uint svrTime = prt.readUint();
                Player.Instance.PlayerSession.ServerTime = svrTime;
            }
        }

        /// <summary>
        /// 刷新玩家剩餘現金
        /// </summary>
        /// <param name="prt"></param>
        void OnPlayerMoney(FlashResponseBase prt)
        {
            
            // Money is stored before the panel lookup, so PlayerInfo stays current even when the
            // bet panel is not open.
            Player.Instance.PlayerInfo.money = prt.readC_LONGLONG();

            PanelBetUICtrl ptPanel = SingletonBase<PanelManager>.Instance.GetPanel("panel_bet") as PanelBetUICtrl;
            if (ptPanel == null)
                return;
            ptPanel.ShowThePanelMoney();
        }
        #endregion

        #region 接收封包處理

        /// <summary>
        /// 指派拆解封包器
        /// </summary>
        /// <param name="prt"></param>
        void DismantlingPacketByType(FlashResponseBase prt)
        {
            GetPacketFromSvr(prt);
        }

        /// <summary>
        /// 避免螢幕跑掉改由傳值方式告知賠率及沒火車資訊
        /// </summary>
        /// <param name="prt"></param>
        void OnGambleOdds(FlashResponseBase prt)
        {
            // Builds the key order the wire uses: six single keys "1" to "6", then the 15 pairs
            // "i|j" with i < j ("1|2", "1|3" ... "5|6"), 21 keys in all. One unsigned short is
            // then read per key in that order.
            List<string> _OddsScreenList = new List<string>();
            for (int i = 0; i < 6; i++)
            {
                string _combination = (i + 1).ToString();
                _OddsScreenList.Add(_combination);
            }
            for (int i = 1; i <= 5; i++)
            {
                for (int j = i + 1; j <= 6; j++)
                {
                    string _combination = string.Format("{0}|{1}", i, j);
                    _OddsScreenList.Add(_combination);
                }
            }
            for (int i = 0; i < _OddsScreenList.Count; i++)
            {
                //將賠率丟入
                int oddsValue = prt.readUnsignedShort();
                // Odds arrive in hundredths, are capped below 100 and rounded to one decimal. For
                // example, 1234 becomes 12.34 and then 12.3, while 10000 becomes 100.0 and is
                // capped to 99.9.
                float convertValue = oddsValue / 100.0f;
                if (convertValue >= 100.0f)
                    convertValue = 99.9f;
                SingletonBase<GambleData>.Instance.odds[_OddsScreenList[i]] = (float)Math.Round(convertValue,1);
            }

            // Odds and hot markers are redrawn from GambleData; when the panel is absent, the new
            // odds are still stored.
            PanelBetUICtrl _ptPanel = SingletonBase<PanelManager>.Instance.GetPanel("panel_bet") as PanelBetUICtrl;
            if (_ptPanel != null)
            {
                _ptPanel.ShowOdds();
                _ptPanel.ShowHot();
            }
        }

        /// <summary>
        /// Clears the horse number list and refills it with six unsigned shorts in packet order. It
        /// then reloads the horse info on the bet panel if that panel exists.
        /// </summary>
        void OnGambleHorseId(FlashResponseBase prt)
        {
            SingletonBase<GambleData>.Instance.horseNumber.Clear();
            string horseId = string.Empty;

            for (int i = 0; i < 6; i++)
            {
                int horse_num = prt.readUnsignedShort();
                horseId = horseId + horse_num + " ,";
                SingletonBase<GambleData>.Instance.horseNumber.Add(horse_num);
            }
            PanelBetUICtrl _ptPanel = SingletonBase<PanelManager>.Instance.GetPanel("panel_bet") as PanelBetUICtrl;
            if (_ptPanel != null)
            {
                _ptPanel.LoadHorseInfo();
            }
        }

        /// <summary>
        /// Two bytes give the minutes and seconds left to bet. They go to SetReciprocalEndTime
        /// before the panel starts showing the betting time.
        /// </summary>
        void OnShowGambleNowTime(FlashResponseBase prt)
        {
            int endMinute = prt.readC_BYTE();
            int endSecond = prt.readC_BYTE();
            SingletonBase<GambleData>.Instance.SetReciprocalEndTime(endMinute, endSecond);
            GetPanelBetUICtrl().StartShowGambleTime();
        }

        /// <summary>
        /// 請求遊戲主封包
        /// </summary>
        void OnRequire(FlashResponseBase prt)
        {

        }


        /// <summary>
        /// 拆外來封包
        /// </summary>
        void GetPacketFromSvr(FlashResponseBase prt)
        {
            // The first byte selects the sub handler. Values without a case, such as 1 or 3, are
            // ignored and the rest of the packet is left unread.
            int dirCMD = prt.readByte();

            switch (dirCMD)
            {
                case 2:
                    CanStartGamble(prt);
                    break;
                // Sub commands 4 and 5 both go to the time reward handler, which receives dirCMD
                // so it can tell them apart.
                case 4:
                    //時間禮包
                    Player.Instance.PlayerReward.OnGetTimeRewardPackage(prt, dirCMD);
                    break;
                case 5:
                    //維護中
                    Player.Instance.PlayerReward.OnGetTimeRewardPackage(prt, dirCMD);
                    break;
                case 6:
                    GetJPAndRank(prt);
                    break;
                case 7:
                    GetJpMoney(prt);
                    break;
                case 8:
                    GetWinMoney(prt);
                    break;
                case 9:
                    GetRankHistory(prt);
                    break;
                case 10:
                    GetHorseInfoSession(prt);
                    break;
                case 11:
                    GetPlayerInfoAndShow(prt);
                    break;
                case 12:
                    ShowLevelUpPanel(prt);
                    break;
            }
        }

        /// <summary>
        /// Sets player state 1 and resets the bet panel for a new round without reading further
        /// fields. OnRacingRemain later sets the state back to 0.
        /// </summary>
        void CanStartGamble(FlashResponseBase prt)
        {
            Player.Instance.PlayerInfo.playerState = 1;


            GetPanelBetUICtrl().NewGameInit();
        }

        /// <summary>
        /// Reads 14 bytes: six lottery numbers, six in-game ranks, the racing type and the lottery
        /// type. Every field is read even when the panel is not updated, which keeps the reads
        /// aligned.
        /// </summary>
        void GetJPAndRank(FlashResponseBase prt)
        {
            //得到JP號碼
            GambleData _info = SingletonBase<GambleData>.Instance;
            _info.lotteryNumber.Clear();
            for (int i = 0; i < 6; i++)
            {
                int lotteryValue = prt.readByte();
                _info.lotteryNumber.Add(lotteryValue);
            }
            //結算時間表現
            if (_info.lotteryNumber[0] != 0)
            {
                // The lottery numbers are shown only when the first one is non-zero; a zero first
                // number leaves the panel unchanged.
                PanelBetUICtrl _ptPanel = SingletonBase<PanelManager>.Instance.GetPanel("panel_bet") as PanelBetUICtrl;
                if (_ptPanel != null)
                {
                    _ptPanel.ShowLotterNum();
                }
            }

            string s = string.Empty;
            for (int i = 0; i < 6; i++)
            {
                int rank = prt.readByte();
                // Ranks are handed to SetInGameRank one at a time, in packet order.
                _info.SetInGameRank(rank);
                s += rank + ",";
            }
            //馬種 JP 類型
            int rankType = prt.readByte();
            int jpType = prt.readByte();
            _info.SetRacingType(rankType);
            _info.SetLotteryType(jpType);
        }

        void GetJpMoney(FlashResponseBase prt)
        {
            // The unsigned 32-bit JP amount is cast to int before it is stored.
            int money = (int)prt.readC_DWORD();
            SingletonBase<GambleData>.Instance.jpmoney = money;
            PanelBetUICtrl _ptPanel = SingletonBase<PanelManager>.Instance.GetPanel("panel_bet") as PanelBetUICtrl;
            if (_ptPanel != null)
            {
                _ptPanel.ShowTheJpMoney();
            }
        }

        void GetWinMoney(FlashResponseBase prt)
        {
            int winjp = (int)prt.readC_DWORD();
        }

        /// <summary>
        /// Reads seven history rows, each packed into one 64-bit decimal number. The digits from
        /// 10^14 upward are the lottery code, the next six digits the loss, the next four the first
        /// odds and the last four the second odds, both odds in hundredths.
        /// </summary>
        void GetRankHistory(FlashResponseBase prt)
        {
            for (int i = 1; i <= 7; i++)
            {
                ulong bodynum = prt.readC_DWORDLONG();
                // Worked example: 300001203450789 gives lottery code 3 (remainder 1203450789),
                // then loss 12 (remainder 3450789), then odds_1 345/100 = 3.45 (remainder 789),
                // then odds_2 789/100 = 7.89.
                int lotterycode = (int)(bodynum / 100000000000000);
                bodynum = bodynum % 100000000000000;
                int loss = (int)(bodynum / 100000000);
                bodynum = bodynum % 100000000;
                // The integer division runs before the float cast, so only the four-digit block is
                // converted and then divided by 100.
                float odds_1 = (float)(bodynum / 10000) / 100;
                bodynum = bodynum % 10000;
                float odds_2 = (float)(bodynum / 1) / 100;
                PanelBetUICtrl _ptPanel = SingletonBase<PanelManager>.Instance.GetPanel("panel_bet") as PanelBetUICtrl;
                if (_ptPanel != null)
                {
                    // The row index i runs from 1 to 7 and is passed so the panel fills the
                    // matching history row.
                    _ptPanel.ShowHistory(i,lotterycode, loss, odds_1, odds_2);
                }
            }
        }

        void GetHorseInfoSession(FlashResponseBase prt)
        {
            int horseInfo = (int)prt.readC_DWORD();
            PanelBetUICtrl _ptPanel = SingletonBase<PanelManager>.Instance.GetPanel("panel_bet") as PanelBetUICtrl;
            if (_ptPanel != null)
            {
                _ptPanel.ShowScreenings(horseInfo); 
            }
        }

        void GetPlayerInfoAndShow(FlashResponseBase prt)
        {
            // Reads a fixed sequence: level (16-bit), experience (64-bit cast to int), highest
            // money, highest JP win, friend rank, world rank and a photo number byte. It then
            // tells the current scene that the "player_info" sub scene has its data.
            PlayerInfo playerInfo = Player.Instance.PlayerInfo;
            playerInfo.lv = (uint)prt.readC_WORD();
            playerInfo.exp = (int)prt.readC_DWORDLONG();
            playerInfo.maxMoney = prt.readC_LONGLONG();
            playerInfo.maxWinJpMoney = prt.readC_DWORDLONG();
            playerInfo.friendRank = (int)prt.readC_DWORD();
            playerInfo.worldRank = (int)prt.readC_DWORD();
            playerInfo.PhotoNum = prt.readByte();
            
            SingletonBase<SceneManager>.Instance.CurScene.SubSceneIsDone("player_info");
        }

        void ShowLevelUpPanel(FlashResponseBase prt)
        {
            // Level and experience are stored before the panel lookup, so PlayerInfo is current
            // even when the bet panel is absent.
            Player.Instance.PlayerInfo.lv = (uint)prt.readC_WORD();
            Player.Instance.PlayerInfo.exp = (int)prt.readC_DWORDLONG();

            PanelBetUICtrl _ptPanel = SingletonBase<PanelManager>.Instance.GetPanel("panel_bet") as PanelBetUICtrl;
            if (_ptPanel != null)
            {
                _ptPanel.ShowLevelUp();
                _ptPanel.ShowPlayerLv();
            }
        }

        //私有方法====================================================
        /// <summary>
        /// 取得玩家設定值 bgm及音效
        /// </summary>
        /// <param name="prt"></param>
        public void HandlerOnGetPlayerSetting(FlashResponseBase prt)
        {
            // Volumes arrive on a 0 to 100 scale and are stored on a 0 to 1 scale; for example, 80
            // becomes 0.8.
            float bgm = Convert.ToSingle(prt.readUnsignedShort());
            float sound = Convert.ToSingle(prt.readUnsignedShort());
            ushort play_channel_num = prt.readUnsignedShort();
            for (ushort i = 0; i < play_channel_num; i++)
            {
            }

            Player.Instance.PlayerSetting.MusicVolume = bgm / 100;
            Player.Instance.PlayerSetting.SoundEffectVolume = sound / 100;
            
        }

        public void OnAutoBet(FlashResponseBase prt)
        {
        }

        /// <summary>
        /// Racing progress arrives in packets of 10 rows, each with six bytes, one per horse keyed
        /// 1 to 6. A leading 1 marks the first packet and clears the earlier progress data.
        /// </summary>
        private void OnSetRacingData(FlashResponseBase prt)
        {
            int firstOrSecond = prt.readByte();
            if (firstOrSecond == 1)
            {
                SingletonBase<DataContainerManager>.Instance.GetDataContainer<RacingData>().InitDiffDatas();
            }
            for (int j = 1; j <= 10; j++)
            {
                Dictionary<int, int> dicDiffData = new Dictionary<int, int>();
                for (int i = 1; i <= 6; i++)
                {
                    int diffData = prt.readByte();
                    dicDiffData.Add(i, diffData);
                }
                // Rows are keyed 1 to 10 for the first packet and 11 to 20 for the second; for
                // example, firstOrSecond 2 and j 3 give 3 + (2 - 1) * 10 = 13. Only the first
                // packet resets, so the second must arrive after it.
                int key = j + ((firstOrSecond - 1) * 10);
                SingletonBase<DataContainerManager>.Instance.GetDataContainer<RacingData>().SetDiffZData(key, dicDiffData);
            }
        }


        /// <summary>
        /// The final packet holds one row of six bytes, keyed by horse 1 to 6 and stored apart from
        /// the progress rows.
        /// </summary>
        private void OnSetRacingFinalData(FlashResponseBase prt)
        {
            Dictionary<int, int> dicDiffData = new Dictionary<int, int>();
            for (int i = 1; i <= 6; i++)
            {
                int diffData = prt.readByte();
                dicDiffData.Add(i, diffData);
            }
            SingletonBase<DataContainerManager>.Instance.GetDataContainer<RacingData>().SetFinalDiffZData(dicDiffData);
        }


        /// <summary>
        /// 開啟玩家儲值頁面
        /// </summary>
        /// <param name="prt"></param>
        private void OnPayment(FlashResponseBase prt)
        {
            Player.Instance.PlayerPayment.OnGetPayment(prt);
        }

        /// <summary>
        /// iPhone3 取得充值中心封包
        /// </summary>
        /// <param name="prt"></param>
        private void OnMobileDevicePaymentCreate(FlashResponseBase prt)
        {
            Player.Instance.PlayerPayment.OnMDPCreate(prt);
        }

        private void OnMobileDevicePaymentFinish(FlashResponseBase prt)
        {
            Player.Instance.PlayerPayment.OnMDPSettle(prt);
        }

        private void OnShowWHRHorseInfoSessionText(FlashResponseBase prt)
        {
            int horseInfo = (int)prt.readC_DWORD();
            GetPanelBetUICtrl().ShowScreenings(horseInfo);
        }
        private void OnUpdateWHRJpMoney(FlashResponseBase prt)
        {
            // The WHR JP amount arrives as 64 bits and is cast to int before it is stored.
            int Jpmoney = (int)prt.readC_DWORDLONG();
            SingletonBase<GambleData>.Instance.jpmoney = Jpmoney;
            PanelBetUICtrl _ptPanel = GetPanelBetUICtrl();
            if (_ptPanel != null)
            {
                _ptPanel.ShowTheJpMoney();
            }
        }

        /// <summary>
        /// 封包通知回傳下注訊息
        /// </summary>
        /// <param name="prt"></param>
        private void OnWHRCallBackBetData(FlashResponseBase prt)
        {
            // The leading 64-bit field is read and dropped only to reach the bet type byte, which
            // picks the effect.
            prt.readC_DWORDLONG();
            int ptType = prt.readByte();
            GetPanelBetUICtrl().ShowAddBetEffect(ptType);
        }

        /// <summary>
        /// 玩家VIP資訊
        /// </summary>
        /// <param name="prt"></param>
        private void OnVipInfo(FlashResponseBase prt)
        {
            Player.Instance.PlayerVip.OnPlayerVip(prt);
        }
        /// <summary>
        /// 如果改變轉檯通知前端更新金額
        /// </summary>
        /// <param name="prt"></param>
        private void OnWillWinMoney(FlashResponseBase prt)
        {
            // The expected win is stored in GambleData without touching any panel.
            ulong winMoney = prt.readC_DWORDLONG();
            SingletonBase<GambleData>.Instance.willWinMoney = winMoney;
        }

        private void OnAwardShowMsg(FlashResponseBase prt)
        {
            Player.Instance.PlayerAward.OnAwardShowMsg(prt);            
        }

        /// <summary>
        /// 玩家任務
        /// </summary>
        /// <param name="prt"></param>
        private void OnPlayerQuest(FlashResponseBase prt)
        {
            Player.Instance.PlayerQuest.OnQuest(prt);
        }

        /// <summary>
        /// 排行榜資訊
        /// </summary>
        /// <param name="prt"></param>
        private void OnRankData(FlashResponseBase prt)
        {
            Player.Instance.PlayerRank.OnRankData(prt);
        }

        /// <summary>
        /// 排行榜附加資訊
        /// </summary>
        /// <param name="prt"></param>
        private void OnRankExData(FlashResponseBase prt)
        {
            Player.Instance.PlayerRank.OnRankExData(prt);
        }

        /// <summary>
        /// 玩家超越好友的名次
        /// </summary>
        /// <param name="prt"></param>
        private void OnRankOvertake(FlashResponseBase prt)
        {
            Player.Instance.PlayerRank.OnRankOvertake(prt);
        }

        /// <summary>
        /// 玩家超越玩家自己的名次
        /// </summary>
        /// <param name="prt"></param>
        private void OnMyRankOvertake(FlashResponseBase prt)
        {
            Player.Instance.PlayerRank.OnMyRankOvertake(prt);
        }

        /// <summary>
        /// 好友分享訊息
        /// </summary>
        /// <param name="prt"></param>
        void OnFriendShare(FlashResponseBase prt)
        {
            Player.Instance.PlayerFriend.OnFriendShare(prt);
        }


        private void OnRankStData(FlashResponseBase prt)
        {
            Player.Instance.PlayerRank.OnRankStData(prt);
        }

        /// <summary>
        /// 供應端回傳滑假錢紅包訊息內容
        /// </summary>
        /// <param name="prt"></param>
        private void OnShowDummyAwradMsg(FlashResponseBase prt)
        {
            Player.Instance.PlayerAward.OnShowDummyAwradMsg(prt);                       
        }

        #endregion

        #region 對應Req



        /// <summary>
        /// Stores valueA as the reward time and valueB as the reward money, then calls
        /// SetRewardEndTime and refreshes the reward money.
        /// </summary>
        void OnTimeReward(int valueA, int valueB)
        {
            SingletonBase<GambleData>.Instance.rewardTime = valueA;
            SingletonBase<GambleData>.Instance.rewardMoney = valueB;
            SingletonBase<GambleData>.Instance.SetRewardEndTime();
            Player.Instance.PlayerReward.OnUpdateRewardMoney();
        }

        /// <summary>
        /// 開始賽馬
        /// </summary>
        /// <param name="valueA">餘下的賽馬時間</param>
        /// <param name="valueB"></param>
        void OnRacingRemain(int valueA, int valueB)
        {
            // One is added to the remaining race time before the panel uses it, so 29 becomes 30.
            // The player state returns to 0 and the waiting loading screen is shown.
            valueA++;
            Player.Instance.PlayerInfo.playerState = 0;
            GetPanelBetUICtrl().AskStartGamble(valueA);
            SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.waiting, true);
        }

        /// <summary>
        /// 得到公告訊息
        /// </summary>
        /// <param name="valueA"></param>
        /// <param name="valueB"></param>
        void OnBulletin(int valueA, int valueB)
        {
            Player.Instance.PlayerBulletin.OnBulletin(valueA, valueB);
        }

        void OnSmallPhotoShow(int valueA, int valueB)
        {
            Player.Instance.PlayerInfo.PhotoNum = valueA;
        }

        /// <summary>
        /// 更新玩家目前金額(暫時發給自己的)
        /// </summary>
        /// <param name="valueA"></param>
        /// <param name="valueB"></param>
        void OnplayerBetState(int valueA, int valueB)
        {
            SingletonBase<GambleData>.Instance.SetBetValue(valueA);
            GetPanelBetUICtrl().ShowStakeValueAndJpType();
        }

        /// <summary>
        /// 查看是否可以啟用自動下注
        /// </summary>
        /// <param name="valueA"></param>
        /// <param name="valueB"></param>
        void OnCheckAutoBetEnableState(int valueA, int valueB)
        {
        }

        /// <summary>
        /// 增加下注封包特效
        /// </summary>
        /// <param name="valueA"></param>
        /// <param name="valueB"></param>
        void OnAddBet(int valueA, int valueB)
        {
            // Only valueB, the effect type, is used.
            GetPanelBetUICtrl().ShowAddBetEffect(valueB);
        }

        /// <summary>
        /// 玩家狀態
        /// </summary>
        /// <param name="valueA"></param>
        /// <param name="valueB"></param>
        void OnPlayerState(int valueA, int valueB)
        {
            Player.Instance.PlayerInfo.playerState = valueA;
        }

        /// <summary>
        /// 訊息計數通知(好友通知跟郵件通知)
        /// </summary>
        /// <param name="valueA"></param>
        /// <param name="valueB"></param>
        void OnOptionNews(int valueA, int valueB)
        {
            // Option 1 sets the friend notification count and option 2 the mail count; any other
            // option is ignored.
            int option = valueA;
            int flag = valueB;
            switch (option)
            {
                case 1:
                    Player.Instance.PlayerNotify.FriendNotifySum = flag;
                    break;
                case 2:
                    Player.Instance.PlayerNotify.MailNotifySum = flag;
                    break;
            }
        }

        void OnShowAppraisePanel(int valueA, int valueB)
        {
            // The appraise type is stored in GambleData before the panel is shown.
            SingletonBase<GambleData>.Instance._appraiseType = valueA;
            GetPanelBetUICtrl().ShowPanelAppraise();
        }

        void OnShowPLHPanel(int valueA, int valueB)
        {
            Player.Instance.PlayerPayment.ShowPanel(valueA, valueB);
        }

        void OnChangePLHState(int valueA, int valueB)
        {
            Player.Instance.PlayerPayment.PLHState = valueA;
        }

        void OnPLHLastTime(int valueA, int valueB)
        {
            Player.Instance.PlayerPayment.SetPLHLastTime(valueA);
        }

        void OnCallBackShowRewardRate(int valueA, int valueB)
        {
            int firstCheck = valueA;
            int secondCheck = valueB;
            Player.Instance.PlayerPayment.CallBackTryAskRewardRate(firstCheck, secondCheck);
        }

        void OnPaymentDoneShowMsg(int valueA, int valueB)
        {           
            int firstCheck = valueA;
            int secondCheck = valueB;
            Player.Instance.PlayerPayment.OnPaymentDone(firstCheck, secondCheck);          
        }

        void OnPLHCallBackGetRewardDone(int valueA, int valueB)
        {
            Player.Instance.PlayerPayment.OnPLHCallBackGetRewardDone();
        }

        #endregion

        #region 自訂功能
        /// <summary>
        /// Looks up "panel_bet" on every call and returns null if it is missing or is not a
        /// PanelBetUICtrl. Handlers that use the result without a check rely on the bet panel being
        /// loaded.
        /// </summary>
        PanelBetUICtrl GetPanelBetUICtrl()
        {
            PanelBetUICtrl panelBetUICtrl = SingletonBase<PanelManager>.Instance.GetPanel("panel_bet") as PanelBetUICtrl;
            return panelBetUICtrl;
        }

        #endregion

        #region AskType18

        /// <summary>
        /// Tells the client to move to another game server. The first three fields are skipped. The
        /// two string lengths come before and after the port, and both strings follow after that,
        /// so the reads must stay in this order.
        /// </summary>
        void OnChangeGameTableCmd(FlashResponseBase prt)
        {
            prt.readC_DWORD();
            prt.readC_BYTE();
            prt.readC_WORD();
            uint ipStr_Len = (uint)prt.readC_StringLen();
            int port = prt.readC_WORD();
            int authCode_Len = prt.readC_StringLen();

            string ip = prt.readUTFBytes((int)ipStr_Len);
            string authCode = prt.readUTFBytes(authCode_Len);            
            
            // An empty address or port 0 gives no target, so the client logs in again instead of
            // switching.
            if (String.IsNullOrEmpty(ip) ||  port == 0)
            {
                SingletonBase<NetAgent>.Instance.Relogin();
                return;
            }

            ConnectedCrossServer(ip, port, authCode);
        }

        /// <summary>
        /// Switches only while a connection is open. It disconnects, builds a login request and
        /// passes that request to Connect for the new host.
        /// </summary>
        void ConnectedCrossServer(string ip, int port, string authCode)
        {
            if (NetAgent.Instance.IsConnected())
            {
                NetAgent.Instance.Disconnect(true);

                FlashRequestWithStr request;
                // WebType 2 logs in with the external in-game account; any other type sends the
                // WebType and uid instead. Both variants send the auth code from the switch
                // command, two zero bytes, three -1 integers and the device type mask.
                if (SingletonBase<Player>.Instance.PlayerWeb.WebType == 2)
                {
                    int deviceTypeMask = GameDevice.GetLoginDeviceType();
                    request = new FlashRequestWithStr(NetSendCmd.CMD_VALIDLOGIN_GAMESVR_BY_EXTERNAL_ACC);
                    request.writeString(SingletonBase<Player>.Instance.PlayerAcc.InGameAccount.ToString());
                    request.writeString("1.0.0.0");
                    request.writeString(authCode);
                    request.writeByte(0);//目前不開放對應玩家量級
                    request.writeByte(0);//remember Psw
                    request.writeInt(-1);
                    request.writeInt(-1);
                    request.writeInt(-1);
                    request.writeShort(deviceTypeMask);//device type                    
                    
                }
                else
                {
                    int deviceTypeMask = GameDevice.GetLoginDeviceType();
                    request = new FlashRequestWithStr(NetSendCmd.CMD_VALIDLOGIN_GAMESVR);
                    request.writeShort(SingletonBase<Player>.Instance.PlayerWeb.WebType);
                    request.writeString(SingletonBase<Player>.Instance.PlayerInfo.uid);
                    request.writeString("1.0.0.0");
                    request.writeString(authCode);
                    request.writeByte(0);//目前不開放難度設定
                    request.writeByte(0);//remember Psw
                    request.writeInt(-1);
                    request.writeInt(-1);
                    request.writeInt(-1);
                    request.writeShort(deviceTypeMask);//device type
                }                

                // The host is recorded for auto-reconnect only when Connect reports success, so
                // later reconnects can use it.
                if (NetAgent.Instance.Connect(ip, port, request))
                {
                    Log.Error("[Gamble] ConnectedCrossServer");
                    NetAgent.Instance.AutoReconnect.RecordLoignHost(ip, port);
                }

            }
        }

        /// <summary>
        /// 指示 Client 進入那個類型的遊戲桌(現在是到Lobby所以保留不動)
        /// </summary>
        /// <param name="prt"></param>
        void OnEnterGameTableTypeCmd(FlashResponseBase prt)
        {  
          //  $enter_type: U8	進入類型:0:登陸創建:1:轉換類型
            int enter_type = prt.readC_BYTE();
            // Type 0 (login creation) stores game type 0 and opens the lobby. Any other type is
            // acted on only while auto-reconnect is enabled, where it restores the table state.
            switch (enter_type)
            {
                case 0:
                    Player.Instance.PlayerInfo.gameType = enter_type;
                    SceneManager.Instance.SwitchScene("lobby", true);
                    break;     
           
                default:
                    if (NetAgent.Instance.AutoReconnect.IsReconnectEnable == true)
                    {
                        // In reconnect mode the player state is reset and the panel's coroutines
                        // are stopped. Then either offline auto-bet clears money and asks to leave
                        // the game, or AskStartGamble is called with 0.
                        Player.Instance.PlayerInfo.playerState = 0;
                        Player.Instance.PlayerInfo.gameType = enter_type;
                        GetPanelBetUICtrl().StopAllCoroutines();
                        if (Player.Instance.PlayerAutoBet.autoBetState == Game.Play.AutoBet.AutoBetState.OfflineAutoBet)
                        {
                            Player.Instance.PlayerLobby.isNeedShowNoRankMsg = true;
                            Player.Instance.PlayerInfo.money = 0;
                            SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_TRY_LEAVE_GAME, 0, 1);
                        }
                        else
                        {
                            GetPanelBetUICtrl().AskStartGamble(0);
                        }
                        // Reconnect is disabled once the table is handled, so a later non-zero
                        // enter type logs an error instead of repeating this.
                        NetAgent.Instance.AutoReconnect.ReconnectDisable();
                    }
                    else
                    {
                        Log.Error("receive enter any game table, but it only enter lobbyy");
                    }
                    break;
            }
        }
	
		public void HanderPlayerSelfDataCmd(FlashResponseBase prt)
		{	
			
		}
                
		void HandlerLocaleCmd(FlashResponseBase prt)
		{
		}

        void HandlerAjustSvrTimeCmd(FlashResponseBase prt)
        {
        }

        void OnSignInfo(FlashResponseBase prt)
        {           
        }

        void HandlerUpdatePlayerDataCmd(FlashResponseBase prt)
        {
            Player.Instance.PlayerInfo.HandlerUpdatePlayerInfo(prt);
        }

        void OnWHRStartEndDelayTime(FlashResponseBase prt)
        {
            Player.Instance.PlayerGamble.OnWHRStartEndDelayTime(prt);
        }

        #endregion

        #region ask24以下

        /// <summary>
        /// After a reconnect login the server asks where to enter. The saved game type and table ID
        /// are sent back so the player returns to the same table; outside a reconnect nothing is
        /// sent.
        /// </summary>
        void HandlerEnterProc(int valueA, int valueB)
        {
            if (NetAgent.Instance.AutoReconnect.IsReconnectEnable == true)
            {
                Player.Instance.PlayerLobby.SendEnterGameTableReq(NetAgent.Instance.AutoReconnect.LastEnterGameType, NetAgent.Instance.AutoReconnect.LastGameTableID);
            }
        }

        void OnRankRewardAck(int valueA, int valueB)
        {
            Player.Instance.PlayerRank.OnGetRankRewardResponse(valueA);
        }

        #region 第一次asktype with valueA = 1


        /// <summary>
        /// Maps a login failure code to a message whose callback returns to the login scene. Codes
        /// 2 and 5 share the auth/account message. Codes without a case use UnexpectedConnectFailed
        /// and pass the raw code as a message argument. The flag is cleared so that a following
        /// close does not start a reconnect.
        /// </summary>
        void ShowLoginFailMsg(int ACK)
        {
            SysMsgID sysId = default(SysMsgID);

            switch (ACK)
            {
                case 1:
                    sysId = SysMsgID.LoginFail;
                    break;
                case 2:
                case 5:
                    sysId = SysMsgID.AuthocodOrAccFail;
                    break;
                case 3:
                    sysId = SysMsgID.DuplicateLogin;
                    break;
                case 4:
                    sysId = SysMsgID.AccLocked;
                    break;
                case 14:
                    sysId = SysMsgID.AccountNotExit;
                    break;
                case 12:
                    sysId = SysMsgID.LOCK_ACC_MSG;
                    break;              
            }


            // The enum's default value stands for no match, so the mapped IDs must differ from it.
            if (sysId != default(SysMsgID))
            {
                SingletonBase<SceneManager>.Instance.ShowInfoMsg(sysId, 0f, SwitchSceneLogin);                           
            }
            else
            {
                sysId = SysMsgID.UnexpectedConnectFailed;
                SingletonBase<SceneManager>.Instance.ShowInfoMsg(sysId, 0f, SwitchSceneLogin, ACK);                
            }
            _isShowReConnectMessage = false;
        }

        /// <summary>
        /// 登入封包回應
        /// valueA,erro代碼
        /// valueB,保留之後使用
        /// </summary>
        /// <param name="valueA"></param>
        /// <param name="valueB"></param>
        void OnLoginAck(int valueA, int valueB)
        {
            TitanUtil.Log.Error("登入失敗回應, valueA ({0}), valueB({1})", valueA, valueB);
            // During a reconnect, codes that IsRetryReconnectWhenLoginFail accepts show a retrying
            // notice with the retry limit and start another reconnect. Other codes, and any
            // failure outside a reconnect, show the failure message.
            if(SingletonBase<NetAgent>.Instance.AutoReconnect != null && SingletonBase<NetAgent>.Instance.AutoReconnect.IsNeedReconnect())
            {
                if(SingletonBase<NetAgent>.Instance.AutoReconnect.IsRetryReconnectWhenLoginFail(valueA))
                {
                    // Cleared before the disconnect below, so that if that disconnect reaches
                    // OnSvrConnectClose it does not start a second reconnect alongside
                    // StartReconnectServerProc.
                    _isShowReConnectMessage = false;
                    int RetryLimit = SingletonBase<NetAgent>.Instance.AutoReconnect.RetryReconnectTimes;
                    SingletonBase<SceneManager>.Instance.ShowInfoMsgWithoutBtn(SysMsgID.ConnectFailReConnecting, 2.0f, null, RetryLimit);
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
            // Every login acknowledgement ends the current connection, whichever branch ran.
            SingletonBase<NetAgent>.Instance.Disconnect(false);
        }
        //-----根據ValueB來區別回應封包
        void OnQuestAck(int valueA, int valueB)
        {
            Player.Instance.PlayerQuest.OnQuestAck(valueA, valueB);           
        }

        void OnCloseTimeReward(int valueA, int valueB)
        {
            Player.Instance.PlayerReward.OnCloseReward();
        }

        void OnShowSysMsg(int valueA, int valueB)
        {
            // valueA is cast straight to a SysMsgID, so the server's message numbers must match
            // the client enum.
            SingletonBase<SceneManager>.Instance.ShowInfoMsg((SysMsgID)valueA, 0f);                    
        }

        void OnServerWillCloseCanNotBetMsg(int valueA, int valueB)
        {
            // valueA is passed to the message as its argument.
            SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.ServerFixCanNotBet, 0f, null, valueA);           
        }

        void OnActivityNotify(int valueA, int valueB)
        {
            Player.Instance.PlayerActivity.OnActivityNotify(valueA);
        }

        void OnMonthInfo(int valueA, int valueB)
        {
            Player.Instance.PlayerPayment.OnMonthData(valueA, valueB);
        }
        /// <summary>
        /// Only sets the kick flags; unlike OnGMKickToLogin, it neither switches scene nor shows a
        /// message.
        /// </summary>
        void OnServerCloseKick(int valueA, int valueB)
        {
            NetAgent.Instance.isServerCloseKick = true;
            NetAgent.Instance.kickToLogin = true;
        }

        /// <summary>
        /// The flags are set before the switch to the login scene, and the ConnectionStop message
        /// is shown after it.
        /// </summary>
        void OnGMKickToLogin(int valueA, int valueB)
        {
            NetAgent.Instance.isGMKick = true;
            NetAgent.Instance.kickToLogin = true;
            SceneManager.Instance.SwitchScene("login", true);
            SceneManager.Instance.ShowInfoMsg(SysMsgID.ConnectionStop, 0f);
        }

        void OnAutoBetState(int valueA, int valueB)
        {
            Player.Instance.PlayerAutoBet.SetAutoBetState(valueA);
        }
        #endregion
        #endregion
        /// <summary>
        /// Callback passed to the info messages above, which returns to the login scene.
        /// </summary>
        void SwitchSceneLogin()
        {
            SceneManager.Instance.SwitchScene("login", true);
        }

    }
}
