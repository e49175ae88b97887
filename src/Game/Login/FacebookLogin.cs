/*
 * Logs in, or binds an existing account, through Facebook. The constructor subscribes to the
 * plugin's static session, login and reauthorization events. The session-opened handler then
 * chooses the flow from the current scene name. On the login scene it stores the access token and
 * sends it to the web login. On lobby or gamble scenes it binds only when the identity object
 * reads "fb_bind". When HandlerLoginProc receives an "ok" reply, it copies the server and player
 * fields and opens the TCP connection with a login packet, recording that packet for reconnection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using Game.Account;
using Game.Conf;
using Game.Core.Common;
using Game.Core.Data;
using Game.Core.PushNotification;
using Game.Core.Scene;
using Game.Core.TcpNet;
using Game.Core.Web;
using Game.Device;
using Game.Play;
using Game.Scene;
using LitJson;
using Prime31;
using TcpNet;
using TitanUtil;


namespace Game.Login
{
	public class FacebookLogin : ILoginBehavior  
	{
		/// <summary>
		/// The identity object is kept only for ToString, which the session-opened handler compares
		/// against "fb_bind".
		/// </summary>
		public FacebookLogin(System.Object value)
		{		
			identify = value;
            SwitchFacebookEvent(true);
		}

		public override string ToString()
		{
			return this.identify.ToString();
		}

		/// <summary>
		/// True adds and false removes the same five handlers; the events are static, so a
		/// subscription keeps this instance referenced until it is removed.
		/// </summary>
		void SwitchFacebookEvent(bool bSwitch)
		{
			if(bSwitch)
			{
				FacebookManager.sessionOpenedEvent          += sessionOpenedEvent;
				FacebookManager.preLoginSucceededEvent      += preLoginSucceededEvent;
				FacebookManager.loginFailedEvent            += loginFailedEvent;
				FacebookManager.reauthorizationSucceededEvent += reauthorizationSucceededEvent;
				FacebookManager.reauthorizationFailedEvent  += reauthorizationFailEvent;
			}
			else
			{
				FacebookManager.sessionOpenedEvent          -= sessionOpenedEvent;
				FacebookManager.preLoginSucceededEvent      -= preLoginSucceededEvent;
				FacebookManager.loginFailedEvent            -= loginFailedEvent;
				FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEvent;
				FacebookManager.reauthorizationFailedEvent  -= reauthorizationFailEvent;
            }
		}
		
		public void LoginServer(System.Collections.ArrayList parm) {}

        /// <summary>
        /// With no token, the native login opens with the user_friends permission and the flow
        /// continues in sessionOpenedEvent; a token skips straight to the web login.
        /// </summary>
        public void SendLogin(string strToken = "")
        {
            if (string.IsNullOrEmpty(strToken))
            {
                string[] permissions = { "user_friends" };
                FacebookCombo.loginWithReadPermissions( permissions );
            }
            else
            {
                HandlerFackbookLoginProc(strToken);
            }
        }

		/// <summary>
		/// Reads the web reply: "data" and "data2" are the game server's address and port, and the
		/// other fields go into the player and push-notification singletons before the packet is
		/// written.
		/// </summary>
		void HandledLoginServer(JSONObject json)
		{
			int webtype = (int)json.GetNumber("webtype"); 
			string uid = json.GetString("uid");
			string authcode = json.GetString("authcode");
			
			string lianServeIp = json.GetString("data");
			int lianServePort = (int)json.GetNumber("data2");
			SingletonBase<PushNotificationManager>.Instance.GcmProjectID = json.GetString("gcm");
            SingletonBase<Player>.Instance.PlayerInfo.fBname = json.GetString("username");
			SingletonBase<Player>.Instance.PlayerWeb.LanguageLocale = json.GetString("languagelocale");
			SingletonBase<Player>.Instance.PlayerWeb.PatchURL = json.GetString("patch_url");
			
			SingletonBase<Player>.Instance.PlayerWeb.WebType = webtype;
			SingletonBase<Player>.Instance.PlayerInfo.uid = uid;

            // Same layout as the account login, except that the access type is webtype from the
            // reply and the password slot carries authcode.
            FlashRequestWithStr flashReq = new FlashRequestWithStr(FrontendLoginDefine.LOGIN_REQ);
			flashReq.writeShort(webtype); //new access type  1: account 2: facebook
			flashReq.writeString(uid);
			flashReq.writeString("1.0.0.0");
			flashReq.writeString(authcode);
			flashReq.writeByte(0);
			flashReq.writeByte(0); //reconn = false:0

            int screenx = -1;
            int screeny = -1;
			int alocmem = -1;
			int loginDevType = GameDevice.GetLoginDeviceType();
			flashReq.writeInt(screenx);
			flashReq.writeInt(screeny);
			flashReq.writeInt(alocmem);
			flashReq.writeShort(loginDevType);

            if (SingletonBase<NetAgent>.Instance.Connect(lianServeIp, lianServePort, flashReq))
            {
			    //NOTICE:TCP need to record the login info, due to TCP doesn't allow to retry (only RECONNECT)
			    SingletonBase<NetAgent>.Instance.AutoReconnect.RecordLoginMode(DefLoginType.LOGIN_WEB_TYPE_FACEBOOK,true);
			    SingletonBase<NetAgent>.Instance.AutoReconnect.RecordLoignHost(lianServeIp, lianServePort);
			    SingletonBase<NetAgent>.Instance.AutoReconnect.FirstPkt = flashReq;
            }
		}

        public void HandlerLoginProc(string strData)
        {
            var WebResponse = JSONObject.Parse(strData);
            int replyID = (int)WebResponse.GetNumber("replyID");

            // Replies whose replyID is not the Facebook login type are ignored, so other web
            // replies passed here do nothing.
            if (replyID != LoginDefineRecvd.LOGIN_TYPE_FB)
            {
                return;
            }

            // Except on "ok", the loading screen is hidden and WebManager is told the reason:
            // "update" means an old version, "maintenance" means server maintenance, and any other
            // ack is treated as a game-server timeout.
            switch (WebResponse.GetString("ack"))
            {
                case "ok":
                {
                    HandledLoginServer(WebResponse);
                    break;
                }
                case "update":
                {
                    SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
                    SingletonBase<WebManager>.Instance.OnOldVersion();
                    break;
                }
                case "maintenance":
                {
                    SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
                    SingletonBase<WebManager>.Instance.OnSvrMaintenance();
                    break;
                }
                default:
                {
                    SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
                    SingletonBase<WebManager>.Instance.OnConnectGameServerTimeOut();
                    break;
                }
            }
        }


		private void sessionOpenedEvent()
		{
            // Scene names select the flow; any scene not listed here ignores the opened session.
            if (SingletonBase<SceneManager>.Instance.CurScene.SceneName == "login")
            {
                SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, true);
                // The token is stored in AccContainer before it is sent, so it stays available
                // after this call.
                SingletonBase<DataContainerManager>.Instance.GetDataContainer<AccContainer>().LoginFBToken = FacebookCombo.getAccessToken();
                HandlerFackbookLoginProc(SingletonBase<DataContainerManager>.Instance.GetDataContainer<AccContainer>().LoginFBToken);
            }
            else if (SingletonBase<SceneManager>.Instance.CurScene.SceneName == "lobby" || 
                     SingletonBase<SceneManager>.Instance.CurScene.SceneName == "gamble" ||
                     SingletonBase<SceneManager>.Instance.CurScene.SceneName == "happy_horse_racing_gamble")
            {
                // Binding runs only when this object was built with an identity whose string is
                // "fb_bind".
                if (this.ToString().CompareTo("fb_bind") == 0)
                {
                    HandlerFackbookBindProc();
                }
            }
		}

        private void preLoginSucceededEvent()
        {
        }

        /// <summary>
        /// A failed or cancelled login re-enables the login scene's buttons, or lets the lobby
        /// handle the cancel; other scenes do nothing. The as-cast yields null for another scene
        /// type, and the Unity bool check skips that case.
        /// </summary>
        private void loginFailedEvent(P31Error error)
        {   
            if (SingletonBase<SceneManager>.Instance.CurScene.SceneName == "login")
            {
                SceneLogin loginScene = SingletonBase<SceneManager>.Instance.CurScene as SceneLogin;
                if (loginScene)
                {
                    loginScene.ResetSceneBtnEventDelegate();
                }
            }
            else if (SingletonBase<SceneManager>.Instance.CurScene.SceneName == "lobby")
            {
                SceneLobby lobbyScene = SingletonBase<SceneManager>.Instance.CurScene as SceneLobby;
                if (lobbyScene)
                {
                    lobbyScene.HandledUserCancelLoginFromFB();
                }
            }
        }
		
		private void reauthorizationSucceededEvent()
		{
            SingletonBase<Player>.Instance.PlayerWeb.CheckPermission();
            SingletonBase<Player>.Instance.PlayerWeb.OnReauthorizationSucceededEvent();
		}
		private void reauthorizationFailEvent(P31Error error)
		{
			// Reauthorization failures are only logged together with the error object; no state
			// changes.
			Log.Warn( "reauthorizationFailEvent" );
			Utils.logObject( error );
		}

        /// <summary>
        /// Builds a JSON object with keys "0" to "3": the token, an empty string, the device type
        /// and the client version. It formats this with the Facebook login type into WebManager's
        /// path, then passes the URL and type to GetLoginInfo.
        /// </summary>
        void HandlerFackbookLoginProc(string strToken)
        {
            var info = new JsonData();
            info["0"] = strToken;
            info["1"] = string.Empty;
            info["2"] = GameDevice.GetLoginDeviceType();
            info["3"] = ConfigVersion.Version;
            string webUrlLogin = string.Format(SingletonBase<WebManager>.Instance.WebPath, LoginDefineSend.LOGIN_TYPE_FB, info.ToJson());
            ArrayList parms = new ArrayList();
            parms.Add(webUrlLogin);
            parms.Add(LoginDefineSend.LOGIN_TYPE_FB);
            SingletonBase<WebManager>.Instance.StartCoroutine(SingletonBase<WebManager>.Instance.GetLoginInfo(parms));
        }

        /// <summary>
        /// The bind request carries the account id, the in-game account name, the bind token and
        /// the current access token under keys "0" to "3". It is sent through SendFackbookBindReq
        /// rather than GetLoginInfo.
        /// </summary>
        void HandlerFackbookBindProc()
        {
            var info = new JsonData();
            info["0"] = (long)SingletonBase<Player>.Instance.PlayerAcc.accId;
            info["1"] = SingletonBase<Player>.Instance.PlayerAcc.InGameAccount;
            info["2"] = SingletonBase<Player>.Instance.PlayerInfo.BindToken.ToString ();

            info["3"] = FacebookCombo.getAccessToken();
            string webUrlLogin = string.Format(SingletonBase<WebManager>.Instance.WebPath, LoginDefineSend.LOGIN_TYPE_FB_BIND, info.ToJson(),  ConfigVersion.Version, 
                                               GameDevice.GetLoginDeviceType());
            SingletonBase<WebManager>.Instance.StartCoroutine(SingletonBase<WebManager>.Instance.SendFackbookBindReq(webUrlLogin));
        }

        /// <summary>
        /// Opens the native login; when the session opens on a lobby or gamble scene,
        /// sessionOpenedEvent performs the bind if the identity is "fb_bind".
        /// </summary>
        public void HandledFacebookBindProc()
        {
            string[] permissions = { "user_friends" };
            FacebookCombo.loginWithReadPermissions(permissions);
        }

        private object identify;
        private static Dictionary<string, int> sa = null;
	}
}
