/*
 * Receives lobby-side server packets and reacts to connection events for the game client. OnInit
 * turns the reconnect-notice flag on, sets PRT_REQUIRE as the request type, then maps each main
 * command id to a handler that reads the raw packet and each sub-request id to a handler that
 * takes two integers. Most handlers read fields in wire order and pass them to the Player
 * singleton, SceneManager or a panel. Connection events drive reconnecting through
 * NetAgent.Instance.AutoReconnect. The _isShowReConnectMessage flag, cleared by login failures and
 * set again on connect, decides whether a dropped connection shows a reconnect notice or offers a
 * way back to login. A server-switch packet disconnects and then reconnects to another host with a
 * fresh login request.
 */
namespace Game.Net.NetReceiver
{
	using UnityEngine;
	using System;
	using System.Security.Cryptography;
	using TcpNet;
	using Scene;
	using Play;
	using Common;
	using Core.Common;
	using Core.TcpNet;
	using Core.Gui.Panel;
	using Core.Scene;
	using Core.Net;
	using Core.Web;
	using Core.Data;
	using TitanUtil;
	using Device;
	using Game.Gamble;
	using Core.Gui;
	using Gui.Panel;
	using Game.Option.Sign;
	using Payment;
	using Game.Net.NetCmd;

	public class NetReceiverLobby : NetReceiverBase
	{
		public NetReceiverLobby() : base()
		{
		}

		/// <summary>
		/// While auto-reconnect is enabled, a successful connection hides any horse loading screen
		/// and resets the lobby table list's item delegates before logging in. Login itself runs on
		/// every connect, whether or not it is a reconnect.
		/// </summary>
		public override void OnSvrConnectSuccess()
		{
			if ((NetAgent.Instance.AutoReconnect != null) &&
			    (NetAgent.Instance.AutoReconnect.IsReconnectEnable))
			{
				if (SceneManager.Instance.IsShowHorseLoading())
				{
					SceneManager.Instance.ShowHorseLoading(LoadingType.normal, false);
				}

				// The cast result is used without a null check, so a panel must be registered
				// under "panel_lobby" whenever reconnect is enabled.
				PanelLobby tablelist = PanelManager.Instance.GetPanel("panel_lobby") as PanelLobby;
				if (tablelist.isActiveAndEnabled == true)
				{
					tablelist.ResetAllTableListItemEventDelegate();
				}
			}

			NetAgent.Instance.Login();

			// Setting the flag again after Login lets the next drop show the reconnect notice,
			// even if an earlier login failure had cleared it.
			if (!_isShowReConnectMessage){
				_isShowReConnectMessage = true;
			}
		}

		/// <summary>
		/// The loading screen is always hidden first. When a reconnect is needed, the notice and
		/// the reconnect run only while the flag is true, so a close that follows a login failure
		/// stays silent. When reconnect is disabled and the flag is set, a no-network message is
		/// shown, and its callback returns to the login scene. isClientDrive is not consulted.
		/// </summary>
		public override void OnSvrConnectClose(bool isClientDrive)
		{
			if (SceneManager.Instance.IsShowHorseLoading())
			{
				SceneManager.Instance.ShowHorseLoading(LoadingType.normal, false);
			}

			if ((NetAgent.Instance.AutoReconnect != null) &&
			    (NetAgent.Instance.AutoReconnect.IsNeedReconnect()))
			{
				if (_isShowReConnectMessage){// 直接切換場景離開，就不要顯示
					SceneManager.Instance.ShowInfoMsgWithoutBtn(SysMsgID.ConnectedInterruptReConnecting, 2.0f);
					// The game type at the moment of the drop is recorded on AutoReconnect before
					// the reconnect process starts.
					NetAgent.Instance.AutoReconnect.LastEnterGameType = Player.Instance.PlayerInfo.gameType;
					NetAgent.Instance.StartReconnectServerProc();
				}
			}
			else if((NetAgent.Instance.AutoReconnect != null) &&
			        (!NetAgent.Instance.AutoReconnect.IsReconnectEnable) &&
			        (_isShowReConnectMessage)){
				SceneManager.Instance.ShowInfoMsg(SysMsgID.NoNetWork, 0.0f, SwitchSceneLogin);
			}
		}

		/// <summary>
		/// Errors only trigger NetAgent's network detection; nothing is shown from here.
		/// </summary>
		public override void OnSvrConnectError(string errorMsg)
		{
			NetAgent.Instance.DetectNetWorkBehavior();
		}

		public override void ShowMessage(string sAddMessage)
		{}

		/// <summary>
		/// The flag starts true, so the first drop after start-up shows the reconnect notice.
		/// </summary>
		protected override void OnInit()
		{
			_isShowReConnectMessage = true;
			SetReqType(NetRecvdMainCmd.PRT_REQUIRE);

			// Main-command handlers receive the whole FlashResponseBase and must read its fields
			// in the exact wire order.
			SetNetCbFun(NetRecvdMainCmd.PRT_NOT_DO_ANY_THING, HandlerLifePacket);
			SetNetCbFun(NetRecvdMainCmd.PRT_HEARTBEAT_REP, HandlerHeartbeatCmd);
			SetNetCbFun(NetRecvdMainCmd.PRT_SELF, HanderPlayerSelfDataCmd);
			SetNetCbFun(NetRecvdMainCmd.PRT_UPDATE_GAMETABLELIST, OnUpdateGameTalbeListCmd);
			SetNetCbFun(NetRecvdMainCmd.PRT_CHANGEGAMETABLE, OnChangeGameTableCmd);
			SetNetCbFun(NetRecvdMainCmd.PRT_ENTER_GAME_TABLE_TYPE, OnEnterGameTableTypeCmd);
			SetNetCbFun(NetRecvdMainCmd.PRT_UPDATE_PLAYER_MONEY, OnPlayerMoney);			
			SetNetCbFun(NetRecvdMainCmd.PRT_SEND_FRIENDLIST_RANK, OnRankData);
			SetNetCbFun(NetRecvdMainCmd.PRT_RANK_INFO, OnRankExData);
			SetNetCbFun(NetRecvdMainCmd.PRT_FRIEND_ROSTER, OnFriendRoster);
			SetNetCbFun(NetRecvdMainCmd.PRT_FRIEND_SHARE, OnFriendShare);
			SetNetCbFun(NetRecvdMainCmd.PRT_GET_FRIEND_SHARE_FAIL, OnFriendShareFail);
			SetNetCbFun(NetRecvdMainCmd.PRT_SEND_MAIL, OnMail);
			SetNetCbFun(NetRecvdMainCmd.PRT_SIGN_INFO, OnSignInfo);
			SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_INFO_PANEL, GetPlayerInfoAndShow);
			SetNetCbFun(NetRecvdMainCmd.PRT_RECMD_FRIEND, HandlerOnGetRecmdFriend);
			SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_SETTING, HandlerOnGetPlayerSetting);
			SetNetCbFun(NetRecvdMainCmd.PRT_PAYMENT, OnPayment);
			SetNetCbFun(NetRecvdMainCmd.PRT_MDP_CREATE, OnMobileDevicePaymentCreate);
			SetNetCbFun(NetRecvdMainCmd.PRT_MDP_FINISH, OnMobileDevicePaymentFinish);
			SetNetCbFun(NetRecvdMainCmd.PRT_VIP_INFO, OnVipInfo);							
			SetNetCbFun(NetRecvdMainCmd.PRT_LOGIN_EXTRA_INFO, HandlerLocaleCmd);
			SetNetCbFun(NetRecvdMainCmd.PRT_SERVER_TIME, HandlerAjustSvrTimeCmd);
			SetNetCbFun(NetRecvdMainCmd.PRT_GET_BIND_TOKEN, OnBindTokenRep);
			SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_QUEST, OnPlayerQuest);
			SetNetCbFun(84, OnTimeRewardMsg);
			SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_AWARD_SHOW_MSG, OnAwardShowMsg);
			SetNetCbFun(NetRecvdMainCmd.PRT_UPDATE_DATA, HandlerUpdatePlayerDataCmd);
			SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_ACTIVITY, OnPlayerActivity);
			SetNetCbFun(NetRecvdMainCmd.PRT_PLAYER_ACTIVITY_EX, OnPlayerActivityRewardEx);
			SetNetCbFun(NetRecvdMainCmd.PRT_RANK_OVERTAKE, OnRankOvertake);
			SetNetCbFun(NetRecvdMainCmd.PRT_MYRANK_OVERTAKE, OnMyRankOvertake);
			SetNetCbFun(NetRecvdMainCmd.PRT_RANKST_DATA, OnRankStData);
			SetNetCbFun(NetRecvdMainCmd.PRT_WHR_OPEN_TIME, OnWHRStartEndDelayTime);
			SetNetCbFun(NetRecvdMainCmd.PRT_OFFLINE_BET_DATAS, OnOfflineBetData);
			SetNetCbFun(NetRecvdMainCmd.PRT_OB_RACING_RESULT, OnObRacingResult);
			SetNetCbFun(NetRecvdMainCmd.PRT_OB_LV_EXP_CHANGE, OnObLvExpChange);
			SetNetCbFun(NetRecvdMainCmd.PRT_DUMMY_AWARD_MSG, OnShowDummyAwradMsg);

			// Sub-request handlers get two already-parsed integers whose meaning depends on the
			// request type; many of them ignore valueB.
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_BULLETIN, OnBulletin);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PHOTO_NUMBER, OnSmallPhotoShow);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_OPTION_NEWS, OnOptionNews);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_RANK_REWARD_ACK, OnRankRewardAck);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_TIMEREWARD, OnTimeReward);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_NICKNAME_IS_CAN_USE, OnIsNickNameCanUse);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_FRIEND_ACK, OnFriendAck);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLH_SHOW_PANEL, OnShowPLHPanel);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLH_STATE, OnChangePLHState);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLH_LAST_TIME, OnPLHLastTime);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLH_SHOW_REWARD_RATE, OnCallBackShowRewardRate);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLH_PAYMENT_VALUE, OnPaymentDoneShowMsg);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLH_CAN_GET_REWARD, OnPLHCallBackGetRewardDone);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_HHR_IS_SHOW_RED_PROMET, OnIsShowHHRRedPoint);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_MAIL_RESPONSE, OnGetMailResponseAck);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_TEACHING_IS_DONE, OnTeachingIsDone);			
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_LOGIN_ACK, OnLoginAck);			
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_QUEST_REWARD_RESPONSE, OnQuestAck);			
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_GET_MONTH_ACK, OnMonthCakeAck);	
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_ACTIVITY_NOTIFY, OnActivityNotify);			
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_MONTHCAKE_INFO, OnMonthInfo);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_TIME_REWARD_CLOSE, OnCloseTimeReward);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_ADD_TEACHER_OK, OnAddTeacherDone);		
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_CLIENT_SYS_MSG, OnShowSysMsg);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_PLAYER_STATE, OnPlayerState);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_ENTER_TABLE_ACK, OnEnterTableRep);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_APPRENTICE_QUANTITY, OnApprenticeQuantity);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_SERVER_CLOSE_KICK, OnServerCloseKick);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_AUTOBET_STATE, OnAutoBetState);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_DAILY_GIFT_AMOUNT, OnDailyGiftAmount);
			SetReqFunc(NetRecvdSubCmd.REQ_TYPE_KICK_TO_LOGIN, OnGMKickToLogin);
		}

		/// <summary>
		/// Keep-alive packets are not read; NetAgent is only told that one arrived.
		/// </summary>
		public void HandlerLifePacket(FlashResponseBase prt)
		{
			NetAgent.Instance.RecLifePacket();			
		}

		/// <summary>
		/// The first int is the packet size, and a server time follows only when the size is over
		/// 4. For example, size 8 leaves room for the 4-byte uint, while size 4 leaves ServerTime
		/// unchanged.
		/// </summary>
		public void HandlerHeartbeatCmd(FlashResponseBase prt)
		{		
			int packetSize = prt.readC_int();
			if (packetSize > 4)
			{
				uint svrTime = prt.readUint();
				Player.Instance.PlayerSession.ServerTime = svrTime;
			}
		}

		public void HanderPlayerSelfDataCmd(FlashResponseBase prt)
		{
			Player.Instance.PlayerInfo.HandlerPlayerSelfInfo(prt);
		}

		/// <summary>
		/// Table list updates are applied only when the current scene is the lobby; otherwise the
		/// packet is left unread.
		/// </summary>
		private void OnUpdateGameTalbeListCmd(FlashResponseBase prt)
		{			
			SceneLobby lobby = SceneManager.Instance.CurScene as SceneLobby;
			if (lobby)
			{
				lobby.HandledTableListCmd(prt);
			}
		}

		private void OnChangeGameTableCmd(FlashResponseBase prt)
		{
			// The first three fields are read only to move the cursor past them.
			prt.readC_DWORD();//gameRoomID
			prt.readC_BYTE();//gameType
			prt.readC_WORD();//gameroomType
			// Both string lengths are read before either string, with the port between them, so
			// the reads must stay in exactly this order.
			uint len = (uint)prt.readC_StringLen(); // IP 字串長度
			int _port = prt.readC_WORD();
			uint authcodelen = (uint)prt.readC_StringLen();
			string _params = prt.readUTFBytes((int)len); // IP 字串
			string _authcode = prt.readUTFBytes((int)authcodelen);

			// Without an address, or with port 0, the client calls Relogin instead of switching
			// servers. For example, a valid IP with port 0 still leads to a relogin.
			if ((string.IsNullOrEmpty(_params)) || _port == 0)
			{
				NetAgent.Instance.Relogin();
			}
			else
			{
				ConnectedCrossServer(_params, _port, _authcode);
			}
		}

		/// <summary> 跳轉到其他 Server</summary> 
		/// <param name="ip">目標 IP</param>
		/// <param name="port">目標 Port</param>
		/// <param name="authCode">tcp Login 加密隨機碼</param>
		private void ConnectedCrossServer(string ip, int port, string authCode)
		{
			// Acts only while connected; if there is no connection, the switch request is ignored.
			// It disconnects first, builds a validation login packet and hands it to Connect to
			// send on the new connection.
			if (NetAgent.Instance.IsConnected())
			{
				NetAgent.Instance.Disconnect(true);
				// -------傳送連線封包(換 server 連線或主連線)-------
				FlashRequestWithStr req;
				// WebType 2 identifies the player by in-game account; any other web type sends the
				// web type and uid instead. Both branches then write the same tail: version, auth
				// code, two zero bytes, three -1 location ints and the device type as a short.
				if (Player.Instance.PlayerWeb.WebType == 2){
					req = new FlashRequestWithStr(NetSendCmd.CMD_VALIDLOGIN_GAMESVR_BY_EXTERNAL_ACC);
					req.writeString(Player.Instance.PlayerAcc.InGameAccount.ToString());
					req.writeString("1.0.0.0");	// version
					req.writeString(authCode);		// authcode from harbor
					req.writeByte((byte)0);
					req.writeByte((byte)0);

					int longitude = -1;
					int latitude = -1;
					int accuracy = -1;

					int loginDeviceType = GameDevice.GetLoginDeviceType();
					req.writeInt(longitude);
					req.writeInt(latitude);
					req.writeInt(accuracy);
					req.writeShort((short)loginDeviceType);
				}else{
					req = new FlashRequestWithStr(NetSendCmd.CMD_VALIDLOGIN_GAMESVR);
					req.writeShort(Player.Instance.PlayerWeb.WebType);
					req.writeString(Player.Instance.PlayerInfo.uid);
					req.writeString("1.0.0.0");
					req.writeString(authCode);
					req.writeByte((byte)0);
					req.writeByte((byte)0);

					int longitude = -1;
					int latitude = -1;
					int accuracy = -1;

					int loginDeviceType = GameDevice.GetLoginDeviceType();
					req.writeInt(longitude);
					req.writeInt(latitude);
					req.writeInt(accuracy);
					req.writeShort((short)loginDeviceType);
				}	

				// The new host is recorded on AutoReconnect only when Connect returns true.
				if (NetAgent.Instance.Connect(ip, port, req))
				{
					Log.Error("[Lobby] ConnectedCrossServer");
					NetAgent.Instance.AutoReconnect.RecordLoignHost(ip, port);
				}
			}
		}
		
		/// <summary>
		/// Type 0 only logs and leaves the scene as it is. Type 10 goes to the
		/// happy_horse_racing_gamble scene. Every other type goes to teaching until the tutorial is
		/// done, and to gamble after that. gameType is stored before the switch for every nonzero
		/// type.
		/// </summary>
		private void OnEnterGameTableTypeCmd(FlashResponseBase prt)
		{
			int type = prt.readC_BYTE();
			switch(type)
			{
				case 0:// just enter lobby. do nothing
					Log.Error("receive enter lobby game table, but it only enter any game table");
				break;
				case 10:
					Player.Instance.PlayerInfo.gameType = type;
					SceneManager.Instance.SwitchScene("happy_horse_racing_gamble", true);
				break;
				default:// Enter gamble
					Player.Instance.PlayerInfo.gameType = type;
					if(!Player.Instance.PlayerTeaching.isTeachingDone)
                    {
                        SceneManager.Instance.SwitchScene("teaching", true);
                    }
                    else
                    {
                        SceneManager.Instance.SwitchScene("gamble", true);
                    }
				break;
			}
		}

		private void OnPlayerMoney(FlashResponseBase prt)
		{
			// The amount replaces the stored money; it is not added to it.
			Player.Instance.PlayerInfo.money = prt.readC_LONGLONG();	
		}

		/// <summary>
		/// After the size, fields are read in a fixed order: VIP level, VIP rate, days, today,
		/// friend-day rate, signed-in byte and friend-day byte. Both rates arrive scaled by 100, so
		/// 150 becomes 1.5.
		/// </summary>
		private void OnSignInfo(FlashResponseBase prt)
		{
			int packetSize = prt.readC_int();	
			if (packetSize > 4)
			{
				DataContainerManager.Instance.GetDataContainer<SignContainer>().VipLevel = prt.readUnsignedShort(); // VIP等級
				DataContainerManager.Instance.GetDataContainer<SignContainer>().VipRate = prt.readUnsignedShort() / 100.0f;// VIP倍率
				DataContainerManager.Instance.GetDataContainer<SignContainer>().Days = prt.readUnsignedShort();// 簽到天數
				DataContainerManager.Instance.GetDataContainer<SignContainer>().YYYYMMToday = prt.readUint();// 今日是哪一天
				DataContainerManager.Instance.GetDataContainer<SignContainer>().FriendDayRate = prt.readUint() / 100.0f;// 友情日倍數, 回傳值1.1=1.1倍
				// Once the player has signed in, the flag is not cleared here. The byte is still
				// read to keep the cursor aligned, but its value is discarded, so a later 0 cannot
				// undo a sign-in.
				if (!DataContainerManager.Instance.GetDataContainer<SignContainer>().IsSignIn)
				{
					DataContainerManager.Instance.GetDataContainer<SignContainer>().IsSignIn = prt.readByte() == 1 ? true : false;// 是否簽到
				}
				else
				{
					prt.readByte();
				}
				DataContainerManager.Instance.GetDataContainer<SignContainer>().IsFriendDay = prt.readByte() == 1 ? true : false;// 今日是否為友情日
			}
		}

		private void OnMail(FlashResponseBase prt)
		{
			Player.Instance.PlayerMail.OnMail(prt);
		}

		private void OnFriendShare(FlashResponseBase prt)
		{
			Player.Instance.PlayerFriend.OnFriendShare(prt);
		}

		public void OnFriendShareFail(FlashResponseBase prt)
		{}

		public void OnFriendRoster(FlashResponseBase prt)
		{
			Player.Instance.PlayerFriend.OnFriendRoster(prt);
		}        

		private void OnRankData(FlashResponseBase prt)
		{
			Player.Instance.PlayerRank.OnRankData(prt);
		}
		
		private void OnRankExData(FlashResponseBase prt)
		{
			Player.Instance.PlayerRank.OnRankExData(prt);
		}

		private void GetPlayerInfoAndShow(FlashResponseBase prt)
		{
			// The leading byte is skipped.
			prt.readByte();
			Player.Instance.PlayerInfo.lv = (uint)prt.readC_WORD();//玩家的等级
			Player.Instance.PlayerInfo.exp = (int)prt.readC_DWORDLONG();//玩家的经验
			Player.Instance.PlayerInfo.maxMoney = prt.readC_LONGLONG();//最大钱数
			Player.Instance.PlayerInfo.maxWinJpMoney = prt.readC_DWORDLONG();//最大中奖钱数

			Player.Instance.PlayerInfo.friendRank = (int)prt.readC_DWORD();//好友等级排名
			Player.Instance.PlayerInfo.worldRank = (int)prt.readC_DWORD();//世界等级排名

			Player.Instance.PlayerInfo.PhotoNum = prt.readByte();//头像

			// After the fields are stored, the player_info sub-scene is told it is done.
			SceneManager.Instance.CurScene.SubSceneIsDone("player_info");
		}

		private void HandlerOnGetRecmdFriend(FlashResponseBase prt)
		{
			Player.Instance.PlayerFriend.OnRecmdFriend(prt);
		}

		public void HandlerOnGetPlayerSetting(FlashResponseBase prt)
		{
			// Volumes are stored divided by 100, so 80 becomes 0.8.
			float musicVolume = Convert.ToSingle(prt.readUnsignedShort());
			float soundEffectVolume = Convert.ToSingle(prt.readUnsignedShort());
			ushort count = prt.readUnsignedShort();

			for (ushort i = 0; i < count; i++)
			{
			}
			Player.Instance.PlayerSetting.MusicVolume = musicVolume / 100;
			Player.Instance.PlayerSetting.SoundEffectVolume = soundEffectVolume / 100;
		}

		private void OnPayment(FlashResponseBase prt)
		{
			Player.Instance.PlayerPayment.OnGetPayment(prt);
		}

		private void OnMobileDevicePaymentCreate(FlashResponseBase prt)
		{
			Player.Instance.PlayerPayment.OnMDPCreate(prt);
		}

		private void OnMobileDevicePaymentFinish(FlashResponseBase prt)
		{
			Player.Instance.PlayerPayment.OnMDPSettle(prt);
		}

		private void HandlerLocaleCmd(FlashResponseBase prt)
		{
			// A short length comes before the UTF-8 locale string.
			int len = prt.readShort();
			string locale = prt.readUTFBytes(len);
			Player.Instance.PlayerInfo.locale = locale;
		}
		
		private void OnVipInfo(FlashResponseBase prt)
		{
			Player.Instance.PlayerVip.OnPlayerVip(prt);
		}		

		public void HandlerAjustSvrTimeCmd(FlashResponseBase prt)
		{
			uint svrTime = prt.readUint(); 
		}

		/// <summary>
		/// Both fields are read even on error, so the packet is fully consumed. Only error 0 stores
		/// the token and starts the web binding procedure; any other value shows the bind-failure
		/// message.
		/// </summary>
		private void OnBindTokenRep(FlashResponseBase prt)
		{
			int error = prt.readC_BYTE();
			ulong token = prt.readC_DWORDLONG();
			if (error == 0)
			{
				Player.Instance.PlayerInfo.BindToken = token;
				WebManager.Instance.HandledFacebookBindProc();		
			}
			else
			{
				SceneManager.Instance.ShowInfoMsg(SysMsgID.BindTokenFail);
			}
		}

		private void OnPlayerQuest(FlashResponseBase prt)
		{
			Player.Instance.PlayerQuest.OnQuest(prt);
		}

		private void OnTimeRewardMsg(FlashResponseBase prt)
		{
			// The leading byte is read here and passed as an argument, so the reward handler reads
			// the packet starting after it.
			int isNewMsg = prt.readByte();
			Player.Instance.PlayerReward.OnGetTimeRewardPackage(prt, isNewMsg);
		}

		private void OnAwardShowMsg(FlashResponseBase prt)
		{
			Player.Instance.PlayerAward.OnAwardShowMsg(prt);
		}

		private void HandlerUpdatePlayerDataCmd(FlashResponseBase prt)
		{
			Player.Instance.PlayerInfo.HandlerUpdatePlayerInfo(prt);
		}

		private void OnPlayerActivity(FlashResponseBase prt)
		{
			Player.Instance.PlayerActivity.OnPlayerActivity(prt);
		}

		private void OnPlayerActivityRewardEx(FlashResponseBase prt)
		{
			Player.Instance.PlayerActivity.OnPlayerActivityRewardEx(prt);
		}

		private void OnRankOvertake(FlashResponseBase prt)
		{
			Player.Instance.PlayerRank.OnRankOvertake(prt);
		}

		private void OnMyRankOvertake(FlashResponseBase prt)
		{
			Player.Instance.PlayerRank.OnMyRankOvertake(prt);
		}

		private void OnRankStData(FlashResponseBase prt)
		{
			Player.Instance.PlayerRank.OnRankStData(prt);
		}

		private void OnWHRStartEndDelayTime(FlashResponseBase prt)
		{
			Player.Instance.PlayerGamble.OnWHRStartEndDelayTime(prt);
		}

		private void OnShowDummyAwradMsg(FlashResponseBase prt)
		{
			Player.Instance.PlayerAward.OnShowDummyAwradMsg(prt);
		}

		private void OnOfflineBetData(FlashResponseBase prt)
		{
			Player.Instance.PlayerOfflineBet.OnOfflineBetData(prt);
		}	

		private void OnObRacingResult(FlashResponseBase prt)
		{
			Player.Instance.PlayerOfflineBet.OnObRacingResult(prt);
		}

		private void OnObLvExpChange(FlashResponseBase prt)
		{
			Player.Instance.PlayerInfo.lv = (uint)prt.readC_WORD();//玩家的等级
			Player.Instance.PlayerInfo.exp = (int)prt.readC_DWORDLONG();//玩家的经验
    		// Any nonzero byte counts as a level-up and switches the current scene to the levelUp
    		// sub-scene.
    		bool isLevelUp = (prt.readC_BYTE() != 0) ? true : false;  //是否有升级
    		if(isLevelUp)
    		{
				SceneManager.Instance.CurScene.Switch2SubScene("levelUp", true);
			}
		}

		private void OnBulletin(int valueA, int valueB)
		{
			Player.Instance.PlayerBulletin.OnBulletin(valueA, valueB);
		}

		private void OnSmallPhotoShow(int valueA, int valueB)
		{
			// valueA is the photo number; valueB is not used.
			int pNum = valueA;
			Player.Instance.PlayerInfo.PhotoNum = pNum;
		}

		/// <summary>
		/// valueA selects the counter: 1 sets the friend count and 2 the mail count, with valueB as
		/// the count. Any other selector is ignored.
		/// </summary>
		private void OnOptionNews(int valueA, int valueB)
		{
			int newItem = valueA;
			int num = valueB;
				if(newItem == 1){
					Player.Instance.PlayerNotify.FriendNotifySum = num;
				}else if(newItem == 2){	
					Player.Instance.PlayerNotify.MailNotifySum = num;					
				}	
		}

		/// <summary>
		/// Maps a login ack code to a message, with codes 2 and 5 sharing one. An unlisted code,
		/// such as 7, leaves resultPopup at 0 and falls back to the unexpected-failure message with
		/// the code attached. Every path offers a return to login.
		/// </summary>
		private void ShowLoginFailMsg(int ACK)
		{			
			SysMsgID resultPopup = 0;
			switch (ACK)
			{
				case 1:
					resultPopup = SysMsgID.LoginFail;
				break;
				case 2:
				case 5:
					resultPopup = SysMsgID.AuthocodOrAccFail;
				break;
				case 3:
					resultPopup = SysMsgID.DuplicateLogin;
				break;
				case 4:
					resultPopup = SysMsgID.AccLocked;
				break;
				case 14:
					resultPopup = SysMsgID.AccountNotExit;
				break;
				case 12:
					resultPopup = SysMsgID.LOCK_ACC_MSG;
				break;
			}

			if (resultPopup != 0)
			{
				SceneManager.Instance.ShowInfoMsg(resultPopup, 0.0f, SwitchSceneLogin);
			}
			else
			{
				resultPopup = SysMsgID.UnexpectedConnectFailed;
				SceneManager.Instance.ShowInfoMsg(resultPopup, 0.0f, SwitchSceneLogin, ACK);
			}
			// Clearing the flag means a following close event shows neither the reconnect notice
			// nor the no-network message.
			_isShowReConnectMessage = false;
		}

		/// <summary>
		/// The whole ack is treated as a failure, with valueA as the code. During a needed
		/// reconnect, codes that AutoReconnect accepts for retry show the retry count and restart
		/// reconnecting; other codes show the failure message. The connection is dropped in every
		/// case.
		/// </summary>
		private void OnLoginAck(int valueA, int valueB)
		{
			Log.Error("login Fail: valueA ({0}), valueB({1})", valueA, valueB);

			if ((NetAgent.Instance.AutoReconnect != null) &&
			    (NetAgent.Instance.AutoReconnect.IsNeedReconnect()))
			{
				if (NetAgent.Instance.AutoReconnect.IsRetryReconnectWhenLoginFail(valueA))
				{
					// Clearing the flag keeps the close caused by the Disconnect below from
					// showing a second notice and starting a second reconnect.
					_isShowReConnectMessage = false;
					int times = NetAgent.Instance.AutoReconnect.RetryReconnectTimes;
					SceneManager.Instance.ShowInfoMsgWithoutBtn(SysMsgID.ConnectFailReConnecting, 2.0f, null, times);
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

			NetAgent.Instance.Disconnect();
		}

		private void OnRankRewardAck(int valueA, int valueB)
		{
			int type = valueA;
			Player.Instance.PlayerRank.OnGetRankRewardResponse(type);
		}

		/// <summary>
		/// SetRewardEndTime runs after both values are stored and before the reward display is
		/// updated.
		/// </summary>
		private void OnTimeReward(int valueA, int valueB)
		{
			GambleData.Instance.rewardTime = valueA;					// 獲得獎金的倍數
			GambleData.Instance.rewardMoney = valueB;				// 獲得獎金的數量
			GambleData.Instance.SetRewardEndTime();
			Player.Instance.PlayerReward.OnUpdateRewardMoney();
		}

		/// <summary>
		/// Only 1 and 0 are acted on; any other value, or a missing panel, does nothing.
		/// </summary>
		private void OnIsNickNameCanUse(int valueA, int valueB)
		{
			PanelPlayerNickName playnickName = PanelManager.Instance.GetPanel("panel_player_nickName") as PanelPlayerNickName;
			if (playnickName != null)
			{
				if (valueA == 1)
				{
					playnickName.ShowNickNameCanUse();
				}
				else if (valueA == 0)
				{
					playnickName.ShowNickNameCanNotUse();
				}
			}
		}

		/// <summary>
		/// Known result codes map to friend messages; any other value is used directly as a
		/// SysMsgID, so 20 shows message 20.
		/// </summary>
		private void OnFriendAck(int valueA, int valueB)
		{
			SysMsgID resultPopup = 0;

			int ret = valueA;
			switch (ret){
				case 0:
					resultPopup = SysMsgID.InviteFriendSuccess;
				break;
				case 1:
					resultPopup = SysMsgID.FatalError;
				break;
				case 10:
					resultPopup = SysMsgID.FriendInvited;
				break;
				case 11:
					resultPopup = SysMsgID.FriendAdded;
				break;
				case 12:
					resultPopup = SysMsgID.FriendIsSelf;
				break;
				case 13:
					resultPopup = SysMsgID.FriendNotFound;
				break;
				default:
					resultPopup = (SysMsgID)ret;
				break;
			}
			
			SceneManager.Instance.ShowInfoMsg(resultPopup);
		}

		private void OnShowPLHPanel(int valueA, int valueB)
		{
			// The panel is filled before the payment_luck_horse sub-scene is marked done.
			Player.Instance.PlayerPayment.ShowPanel(valueA, valueB);
			SceneManager.Instance.CurScene.SubSceneIsDone("payment_luck_horse");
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
			int success = valueA;
			int multiRate = valueB;		
			Player.Instance.PlayerPayment.CallBackTryAskRewardRate(success, multiRate);
		}

		private void OnPaymentDoneShowMsg(int valueA, int valueB)
		{
			int successBonus = valueA;
			int successType = valueB; // 判斷是何種商品發送成功，暫時為前檯福利位置 value = 1
			Player.Instance.PlayerPayment.OnPaymentDone(successBonus, successType);
		}

		private void OnPLHCallBackGetRewardDone(int valueA, int valueB)
		{
			Player.Instance.PlayerPayment.OnPLHCallBackGetRewardDone();
		}	

		private void OnIsShowHHRRedPoint(int valueA, int valueB)
		{
			// Only 1 passes true; any other value passes false.
			bool isShowRedPoint = (valueA == 1);
			Player.Instance.PlayerLobby.SetIsShowHHRRedPoint(isShowRedPoint);
		}

		private void OnGetMailResponseAck(int valueA, int valueB)
		{
			Player.Instance.PlayerMail.OnGetMailResponseAck(valueA, valueB);	
		}

		private void OnTeachingIsDone(int valueA, int valueB)
		{
			Player.Instance.PlayerTeaching.SetTeachingIsDone(valueA);
		}

		private void OnQuestAck(int valueA, int valueB)
		{
			Player.Instance.PlayerQuest.OnQuestAck(valueA, valueB);
		}

		private void OnMonthCakeAck(int valueA, int valueB)
		{
			Player.Instance.PlayerPayment.OnMonthCakeAck(valueA, valueB); 
		}

		private void OnActivityNotify(int valueA, int valueB)
		{
			Player.Instance.PlayerActivity.OnActivityNotify(valueA);
		}

		private void OnMonthInfo(int valueA, int valueB)
		{
			Player.Instance.PlayerPayment.OnMonthData(valueA, valueB);
		}

		private void OnCloseTimeReward(int valueA, int valueB)
		{
			Player.Instance.PlayerReward.OnCloseReward();
		}

		private void OnAddTeacherDone(int valueA, int valueB)
		{
			Player.Instance.PlayerActivity.OnAddTeacherDone();
		}

		private void OnShowSysMsg(int valueA, int valueB)
		{
			// valueA is used directly as the message id.
			SceneManager.Instance.ShowInfoMsg((SysMsgID)valueA);
		}

		private void OnPlayerState(int valueA, int valueB)
		{
			Player.Instance.PlayerInfo.playerState = valueA;
		}

		private void OnEnterTableRep(int valueA, int valueB)
		{
			// As on connect, the "panel_lobby" panel must exist, because the cast result is used
			// without a null check.
			PanelLobby tablelist = PanelManager.Instance.GetPanel("panel_lobby") as PanelLobby;
			if (tablelist.isActiveAndEnabled == true)
			{
				tablelist.OnEnterTableRep(valueA , valueB);
			}
		}

		private void OnApprenticeQuantity(int valueA, int valueB)
		{
			int quantity = valueA;
			Player.Instance.PlayerFriend.apprenticeQuantity = quantity; 
		}

		/// <summary>
		/// A server-close kick only sets flags on NetAgent; unlike the GM kick, it shows no message
		/// and changes no scene here.
		/// </summary>
		private void OnServerCloseKick(int valueA, int valueB)
		{
			NetAgent.Instance.isServerCloseKick = true;
			NetAgent.Instance.kickToLogin = true;
		}

		private void OnAutoBetState(int valueA, int valueB)
		{
			Player.Instance.PlayerAutoBet.SetAutoBetState(valueA);
		}

		private void OnDailyGiftAmount(int valueA, int valueB)
		{
			Player.Instance.PlayerFriend.OnDailyGiftAmount(valueA);
		}

		/// <summary>
		/// Both flags are set before the switch to login, and the message is requested right after
		/// SwitchScene.
		/// </summary>
		private void OnGMKickToLogin(int valueA, int valueB)
		{
			NetAgent.Instance.isGMKick = true;
			NetAgent.Instance.kickToLogin = true;
			SceneManager.Instance.SwitchScene("login", true);
			SceneManager.Instance.ShowInfoMsg(SysMsgID.ConnectionStop);
		}		

		/// <summary>
		/// Passed as the callback to ShowInfoMsg by the close and login-failure paths.
		/// </summary>
		private void SwitchSceneLogin()
		{
			SceneManager.Instance.SwitchScene("login", true);
		}

	}
}
