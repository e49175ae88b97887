/*
 * Runs web login and Facebook binding for the client as a singleton. The LoginFrom methods pick or
 * reuse an ILoginBehavior and send the request. GetLoginInfo fetches a login reply with WWW,
 * parses the JSON and routes its "ack" value. An "ok" goes to OnLogin, which hands the raw text to
 * the current _login. Other values go to On handlers that hide the loading indicator and show a
 * system message, mostly with a callback that re-arms the login scene's buttons.
 * SendFackbookBindReq handles a bind reply and, on success, updates the saved accounts and the
 * player's web identity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Boomlagoon.JSON;
using Game.Account;
using Game.Core.Common;
using Game.Core.Scene;
using UnityEngine;
using Game.Core.Data;
using Game.Core.Gui.Panel;
using Game.Core.Conf;
using Game.Common;
using Game.Conf;
using Game.Gui.Panel;
using Game.Play;
using Game.Web;
using Game.Login;
using Game.Scene.SubScene;
using Game.Scene;

namespace Game.Core.Web
{
	public class WebManager : SingletonBase<WebManager>
	{
		/// <summary>
		/// Current login strategy, kept between calls. Each LoginFrom method replaces it when its
		/// concrete type differs. OnLogin and the empty-URL branch of GetLoginInfo call into it.
		/// </summary>
		private ILoginBehavior _login = null;
		/// <summary>
		/// Separate login object for Facebook binding. It is created on the first
		/// HandledFacebookBindProc call and the login methods never touch it.
		/// </summary>
		private FacebookLogin _fbBind = null;

		#region 處理 Web Call 的代理表。
        /// <summary>
        /// Builds a fresh callback for ShowInfoMsg. If the current scene is an active SceneLogin,
        /// the callback resets that scene's button event delegates. The failure handlers below pass
        /// it with their messages.
        /// </summary>
        private System.Action AwakeLoginButtonDelegate()
		{
			System.Action cb = delegate()
			{
				SceneLogin scene = SingletonBase<SceneManager>.Instance.CurScene as SceneLogin;
				if ( scene.isActiveAndEnabled == true )
					scene.ResetSceneBtnEventDelegate();
			};

			return cb;
		}

		private void LoginInfoFail ( int msgId)
		{
			ArrayList sysMsg= new ArrayList();
			sysMsg.Add (0);
			sysMsg.Add (msgId);
			sysMsg.Add (false);
		}

		/// <summary>
		/// Callback for the version-too-old message. It re-arms the login buttons the same way
		/// AwakeLoginButtonDelegate does, then opens the store page that matches the build's
		/// ApkMode.
		/// </summary>
		private System.Action HandledOldVersionProc()
		{
			System.Action cb = delegate()
            {
                SceneLogin scene = SingletonBase<SceneManager>.Instance.CurScene as SceneLogin;
				if ( scene.isActiveAndEnabled == true )
					scene.ResetSceneBtnEventDelegate();

                string url = string.Empty;
                switch (SingletonBase<ConfigManager>.Instance.GetConfigPatchInstance().ApkMode)
                {
                    case APK_MODE.GooglePlay:
                        url = "https://play.google.com/store/apps/details?id=APP_PACKAGE_ID";
                        break;
                    case APK_MODE.MyCard:
                        url = "https://download.example/webimage/mhr/mhr.apk";
                        break;
                    case APK_MODE.IOS:
                        url = "https://itunes.apple.com/tw/app/quan-min-sai-ma3d/idAPP_STORE_ID?mt=8";
                        break;
                    // An unknown ApkMode is only logged. url stays empty, so the check below opens
                    // nothing.
                    default:
                    	TitanUtil.Log.Error("unknown apk mode({0})", SingletonBase<ConfigManager>.Instance.GetConfigPatchInstance().ApkMode);
                    	break;
                }

                if ( string.IsNullOrEmpty(url) == false )
                	Application.OpenURL( url );
            };

            return cb;
        }
        #endregion

		/// <summary>
		/// Shows VersionTooOld with the bundle version as an extra message argument, plus the
		/// store-opening callback.
		/// </summary>
		public void OnOldVersion()
		{
			SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.VersionTooOld, 
			                                                 0.0f, 	
			                                                 HandledOldVersionProc(), 
			                                                 SingletonBase<ConfigManager>.Instance.GetConfigPatchInstance().BundleVersion);
		}

		/// <summary>
		/// This and the handlers that follow each show one system message, with a 0 delay value and
		/// a login-button callback. They differ only in the SysMsgID.
		/// </summary>
		public void OnSvrMaintenance()
		{
			SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.ServerMaintenance, 
			                                                 0.0f, 
			                                                 AwakeLoginButtonDelegate());
		}

		public void OnGIDEncryptError()
		{
			SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.LoginGIDAccPwdError, 
			                                                 0.0f, 
			                                                 AwakeLoginButtonDelegate());
		}

		public void OnBindError()
		{
			SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.FacebookBindUsed, 
			                                                 0.0f, 
			                                                 AwakeLoginButtonDelegate());
		}

		public void OnAccountNotExist()
		{
			SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.AccountNotExit, 
			                                                 0.0f, 
			                                                 AwakeLoginButtonDelegate());
		}

		public void OnAccSvrDisconnect()
		{
			SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.FacebookBindLostAccSvr, 
			                                                 0.0f, 
			                                                 AwakeLoginButtonDelegate());
		}

		public void OnConnectWebTimeOut()
		{
			SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.NoNetWork, 
			                                                 0.0f, 
			                                                 AwakeLoginButtonDelegate());
		}

		public void OnConnectGameServerTimeOut()
		{
			SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.LoginFail, 
			                                                 0.0f, 
			                                                 AwakeLoginButtonDelegate());
		}

		/// <summary>
		/// Passes the raw reply text to _login for the three known login types. A Facebook login
		/// also runs a permission check afterwards. Any other type does nothing here.
		/// </summary>
		private void OnLogin(int loginType, string strData)
		{
			if (loginType == LoginDefineSend.LOGIN_TYPE_FRONTEND)
			{
				_login.HandlerLoginProc(strData);
			} 
			else if (loginType == LoginDefineSend.LOGIN_TYPE_FB)
			{
				_login.HandlerLoginProc(strData);
				
				SingletonBase<Player>.Instance.PlayerWeb.CheckPermission();
			}
			else if (loginType == LoginDefineSend.LOGIN_TYPE_GID)
			{
				_login.HandlerLoginProc(strData);
			}
		}
		
		/// <summary>
		/// Coroutine; arge[0] is the request URL and arge[1] the request type (LoginDefineSend) as a boxed int, so a
		/// different boxed numeric type fails the cast.
		/// </summary>
		public IEnumerator GetLoginInfo(ArrayList arge)
		{
			string url = arge[0].ToString ();
			int loginType = (int)arge[1];
			// Escaping leaves an empty string empty. An empty URL therefore sends no request and
			// goes to the final else, which calls HandlerLoginProc with an empty string.
			url = Uri.EscapeUriString(url);
			
			if (string.IsNullOrEmpty(url) == false)
			{
				WWW w = new WWW(url);
				// Polls once per frame until WWW reports done. The loop itself sets no time limit.
				while(!w.isDone)
                    yield return null;
				
				// A transport error is shown as the no-network message.
				if (string.IsNullOrEmpty(w.error) == false)
				{
					SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
					OnConnectWebTimeOut();
				}
				else
				{
					// Text that fails to parse is handled the same way as a transport error.
					JSONObject js = JSONObject.Parse(w.text);
					if (js == null)
					{
						SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
						OnConnectWebTimeOut();
						yield break;
					}
					string ack = js.GetString ("ack");
					// The success branch leaves the loading indicator alone; every other ack
					// branch hides it first.
					if (ack == "ok")
					{
						OnLogin(loginType, w.text);
					}
					else if (ack == "update")
					{
						SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
						OnOldVersion();
					}
					else if (ack == "maintenance")
					{
						SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
						OnSvrMaintenance();
					}
					else if (ack == "encrypt_err")
					{
						SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
						OnGIDEncryptError();
					}
					else if (ack == "bind_error")
					{
						// If the account-naming subscene is active, the bind error is shown there
						// as message 3; otherwise the general bind-used message appears. If the
						// login scene itself is inactive, only the loading indicator is hidden.
						SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
						SceneLogin scene = SingletonBase<SceneManager>.Instance.CurScene as SceneLogin;
						if ( scene.isActiveAndEnabled == true )
						{
							var t = scene.GetSubScene("account_naming") as SubSceneAccountNaming;
							if ( t.isActiveAndEnabled == true )
							{
								t.ShowSysMsg(3);
							}
							else
							{
								OnBindError();
							}
						}
					}
					else if (ack == "acc_error")
					{
						SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
						OnAccSvrDisconnect();
					}
					else
					{
						// Any other ack counts as a missing account. Frontend and Facebook logins
						// show AccountNotExist. GID logins prefer the naming subscene's message 2.
						// Any other login type only hides the loading indicator.
						SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
						if (loginType == LoginDefineSend.LOGIN_TYPE_FRONTEND)
						{
							OnAccountNotExist();
						}
						else if (loginType == LoginDefineSend.LOGIN_TYPE_FB)
						{
							OnAccountNotExist();
						}
						else if (loginType == LoginDefineSend.LOGIN_TYPE_GID)
						{
							SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
							SceneLogin scene = SingletonBase<SceneManager>.Instance.CurScene as SceneLogin;
							if ( scene.isActiveAndEnabled == true )
							{
								var t = scene.GetSubScene("account_naming") as SubSceneAccountNaming;
								if ( t.isActiveAndEnabled == true )
								{
									t.ShowSysMsg(2);
								}
								else
								{
									OnAccountNotExist();
								}
							}
						}
					}
				}
			}
			else
				_login.HandlerLoginProc( string.Empty );
			
			yield return null;
		}
	
		/// <summary>
		/// Base web path for the current environment. Only ENV.Inside maps to a path; any other
		/// value yields an empty string.
		/// </summary>
		public string WebPath 
		{
			get 
			{
				switch(_env)
				{
				case ENV.Inside:
					return WebDefine.PatchPath;
				}
				
				return string.Empty;
			}
		}
		/// <summary>
		/// Follows the same rule as WebPath, returning the pre-web path for ENV.Inside.
		/// </summary>
		public string PreWebPath
		{
			get 
			{
				switch(_env)
				{
				case ENV.Inside:
					return WebDefine.PreWebPath;
				}
				
				return string.Empty;
			}
		}
		
		/// <summary>
		/// Starts as Inside, so WebPath and PreWebPath return their WebDefine values while it stays
		/// that way.
		/// </summary>
		private ENV _env = ENV.Inside;
		
		/// <summary>
		/// Starts GetLoginInfo with an empty URL and login type -1. No request is sent, and the
		/// coroutine only passes an empty string to _login.HandlerLoginProc.
		/// </summary>
		public void GetConsoleLoginInfo()
		{
			Debug.Log( "===== getConsoleLoginInfo =======" );
			
			ArrayList args = new ArrayList();
			args.Add(string.Empty);
			args.Add(-1);
			
			StartCoroutine(GetLoginInfo(args));
		}
		
		/// <summary>
		/// Reuses _login only when it is exactly a Frontend. The check compares concrete types, so
		/// a subclass instance is also replaced.
		/// </summary>
		public void LoginFromFrontend( string strToken )
		{
			if ( _login == null || _login.GetType() != typeof( Game.Login.Frontend ) )
				_login = new Game.Login.Frontend();
				
			_login.SendLogin( strToken );
		}
		
		/// <summary>
		/// Expects parm as [URI, boxed int account type, name, password] and saves the whole list
		/// in AccContainer before sending. An existing AccLogin is reused as is, so the values read
		/// here reach only a newly built instance.
		/// </summary>
		public void LoginFromAcc( ArrayList parm )
		{
			string actUri = parm[0].ToString();
			int gameAccType = (int)parm[1];
			string accName = parm[2].ToString();
			string accPwd = parm[3].ToString();
			
			AccContainer accData = SingletonBase<DataContainerManager>.Instance.GetDataContainer<AccContainer>();
			accData.LoginAccParam = parm;
			
			//check the same instance
			if ( _login == null || _login.GetType() != typeof( Game.Login.AccLogin ) )
				_login = new AccLogin(actUri, gameAccType, accName, accPwd);
				
			_login.SendLogin(string.Empty);
		}
		
		/// <summary>
		/// The Facebook login object is built with the "fb_login" mode string and kept in _login,
		/// apart from the "fb_bind" object held in _fbBind.
		/// </summary>
		public void LoginFromFB( string strToken )
		{
			if ( _login == null || _login.GetType() != typeof( Game.Login.FacebookLogin ) )
				_login = new FacebookLogin("fb_login");
				
			_login.SendLogin ( strToken );
		}
		
		/// <summary>
		/// Unlike the other login paths, GID stores the list in AccContainer and then calls
		/// LoginServer with the raw parameter list instead of SendLogin.
		/// </summary>
		public void LoginFromGID( ArrayList parm )
		{
			if ( _login == null || _login.GetType() != typeof( Game.Login.GID ) )
				_login = new GID();
			
			// save login parameters.
			AccContainer accData = SingletonBase<DataContainerManager>.Instance.GetDataContainer<AccContainer>();
			accData.LoginGIDParam = parm;

			_login.LoginServer(parm);
		}
                       
		public void HandledFacebookBindProc()
        {
            if ( _fbBind == null )
				_fbBind = new FacebookLogin("fb_bind");
				
			_fbBind.HandledFacebookBindProc();
		}
		
		/// <summary>
		/// Sends a Facebook bind request and applies the reply. An empty URL, a transport error,
		/// unparseable JSON or an unexpected replyID each show ConnectionTimeOut with no callback.
		/// </summary>
		public IEnumerator SendFackbookBindReq(string url)
		{
			url = Uri.EscapeUriString(url);
			if (string.IsNullOrEmpty(url) == false)
			{
				WWW w = new WWW(url);
				while(!w.isDone)
                    yield return null;
				
				// The loading indicator is hidden as soon as the request finishes, before the
				// reply is checked.
				SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
				if(string.IsNullOrEmpty(w.error) == false)
				{
					SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.ConnectionTimeOut, 0.0f, null);
				}
				else
				{
					string strData = w.text;
					JSONObject js = JSONObject.Parse(strData);
					if (js == null)
					{
						SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.ConnectionTimeOut, 0.0f, null);
						yield break;
					}
					// The JSON number is truncated to int before it is compared with the bind
					// reply ID.
					int replyID = (int)js.GetNumber("replyID");
					string uid = js.GetString("uid");
					if(replyID == LoginDefineRecvd.LOGIN_TYPE_FB_BIND)
					{
						if(js.GetString("ack").Equals("ok"))
						{
							// 刪除DB中相同webUid 的account
							AccContainer container = SingletonBase<DataContainerManager>.Instance.GetDataContainer<AccContainer>();
							// Removes the first saved account whose web UID equals the player's
							// current one, then saves. This must run before WebUid is overwritten
							// below. The break right after Remove ends the loop, so the changed
							// list is not enumerated again.
							foreach(Game.Account.Define.AccInfoStruct infoData in container.AccInfoList)
							{
								if(infoData.loginWebUid == SingletonBase<Player>.Instance.PlayerWeb.WebUid)
								{
									container.AccInfoList.Remove(infoData);
									container.save();
									break;
								}
							}
							
							// 開啟連結Facebook成功
							SingletonBase<Player>.Instance.PlayerWeb.WebType = 0;
							// The player takes the UID returned in the bind reply; WebType was set
							// to 0 just above.
							SingletonBase<Player>.Instance.PlayerWeb.WebUid = uid;
							
							// After the success message, disables the bind button on the
							// player-info panel if that panel is active.
							System.Action cb = delegate()
							{
								var p = SingletonBase<PanelManager>.Instance.GetPanel<PanelPlayerInfo>("panel_player_info");
								if ( p.isActiveAndEnabled == true )
									p.DisabledFBBindBtn();
							};
							
							SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.FacebookBindSuccess,
							                                                 0.0f,
							                                                 cb);
						}
						else
						{
							ShowFBBindErrorMsg((int)js.GetNumber("error_id"));
						}
					}
					else
					{
						SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.ConnectionTimeOut, 0.0f, null);
					}
				}
			}
			else
				SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.ConnectionTimeOut, 0.0f, null);
			yield break;
		}
		
		/// <summary>
		/// Maps the server's error_id to a message; for example, 6 becomes FacebookBindUsed. Ids
		/// outside 0 to 8 fall back to the same message as 8. The callback re-registers the
		/// player-info panel's event listener.
		/// </summary>
		private void ShowFBBindErrorMsg(int errID)
		{
			SysMsgID errSysMsgID = (SysMsgID)0;
			switch(errID)
			{
			case 0://time out
				errSysMsgID = SysMsgID.FacebookBindTimeout;
				break;
			case 1://fail
				errSysMsgID = SysMsgID.FacebookBindFailure;
				break;
			case 2://lost acc svr
				errSysMsgID = SysMsgID.FacebookBindLostAccSvr;
				break;
			case 3://acc not exit
				errSysMsgID = SysMsgID.AccountNotExit;
				break;
			case 4://acc data fail
				errSysMsgID = SysMsgID.FacebookBindAccDataFail;
				break;
			case 5://token fail
				errSysMsgID = SysMsgID.FacebookBindTokenFail;
				break;
			case 6://acc used
				errSysMsgID = SysMsgID.FacebookBindUsed;
				break;
			case 7://acc fail
				errSysMsgID = SysMsgID.FacebookBindAccFail;
				break;
			case 8://acc exit
				errSysMsgID = SysMsgID.FacebookBindAccExit;
				break;
			default:
				errSysMsgID = SysMsgID.FacebookBindAccExit;
				break;
			}
			
			System.Action cb = delegate()
			{
				var p = SingletonBase<PanelManager>.Instance.GetPanel<PanelPlayerInfo>("panel_player_info");
				if ( p.isActiveAndEnabled == true )
					p.RegisterEventListener();
			};
			
			SingletonBase<SceneManager>.Instance.ShowInfoMsg(errSysMsgID, 0.0f, cb);
		}
		
		/// <summary>
		/// Maps the device language to a locale code. Any SystemLanguage name starting with
		/// "Chinese", such as ChineseSimplified or ChineseTraditional, gives zh_TW; every other
		/// language gives en_US.
		/// </summary>
		public string GetRegionLanguage()
		{
			string lang = Application.systemLanguage.ToString();
			if(lang.StartsWith("Chinese", StringComparison.OrdinalIgnoreCase))
			{
				lang = "zh_TW";
			}
			else// For English
			{
				lang = "en_US";
			}
			return lang;
		}
	}
}
