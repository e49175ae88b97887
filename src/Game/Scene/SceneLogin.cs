/*
 * Drives the login scene: on enable it loads the login panel once through a coroutine, activates
 * it and routes its nine button events to handlers that start one of several web logins, open
 * sub-scenes or open links. The flags _initDone, _loading and _initLoadDone are shared by the
 * enable, disable and destroy hooks, so the panel is loaded only once, a running load is not
 * restarted, and a disable during a load stops it so the next enable starts over. Listeners are
 * attached in PreloadAssetsDone and detached on disable or destroy, so each enable adds exactly
 * one set.
 */
using TitanUtil;
using Game.Common;
using Game.Core.Common;
using Game.Core.Data;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Core.Util;
using Game.Core.Web;
using Game.Device;
using Game.Play;
using Game.Gui.Panel;
using Game.Account;
using Game.Account.Define;
using Game.Option.Sign;
using Game.Conf;
using Game.Net.NetReceiver;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Game.Scene
{
	public sealed class SceneLogin : SceneBase
	{
		#region UnityEditor 

		/// <summary>
		/// Host and port, together with _acc and _pw, are sent by HandledInternalAccLogin in that
		/// fixed order.
		/// </summary>
		[SerializeField]
		private int _port;

		[SerializeField]
		private string _host = string.Empty;
		
		public UIAnchor PanelAnchor
		{
			get 
			{
				return _panelLoginAnchor;
			}
			set
			{
				_panelLoginAnchor  = value;
			}
		}

		[SerializeField]
		private string _acc = "tester001";
		
		[SerializeField]
		private UIAnchor _panelLoginAnchor;

		#endregion

		private string _pw = "PASSWORD_PLACEHOLDER";
		
		#region UI Binding

		private PanelLogin _panelLogin;

		#endregion

		private bool _initDone;

		private bool _loading;

		private bool _initLoadDone;

		/// <summary>
		/// Coroutine form of ResetSceneBtnEventDelegate: when a sub-scene is open it closes it and
		/// waits one frame before calling ResetSceneBtnEventDelegate, which checks curSubScene
		/// again.
		/// </summary>
		public IEnumerator ReturnMajorLoginScene()
		{
			if (curSubScene)
			{
				CloseSubScene(curSubScene);
				yield return null;
			}
			ResetSceneBtnEventDelegate();
			yield break;
		}

		/// <summary>
		/// Returns the screen to the main login group; used by Escape while a sub-scene is open and
		/// to undo HandledInputAccountLogin hiding the group.
		/// </summary>
		public void ResetSceneBtnEventDelegate()
		{
			if (null != curSubScene)
			{
				CloseSubScene(curSubScene);
			}

			if (null != _panelLogin)
			{
				_panelLogin.GroupMajorLgoin.SetActive(true);
				_panelLogin.RegisterEventDelegate();
			}
		}

		public void Switch2LobbyScnne()
		{
			StartCoroutine(RunSwitchLobby());
		}

		public void Switch2AccountRecordSubScene()
		{
			Switch2SubScene("account_recrod");
		}

		/// <summary>
		/// Runs on every enable but resets the flags only on the first call after construction or
		/// UnInit, so simply re-enabling the scene does not force the panel to load again.
		/// </summary>
		private void Init()
		{
			if (_initDone)
			{
				return;
			}
			_loading = false;
			_initLoadDone = false;
			_initDone = true;
		}

		/// <summary>
		/// Dropping the panel and clearing _initLoadDone makes the next enable load the panel from
		/// scratch; _loading is cleared even when Init never ran.
		/// </summary>
		private void UnInit()
		{
			if (_initDone)
			{
				SetPanelEventListener(false);
				_panelLogin = null;
				_initLoadDone = false;
				_initDone = false;
			}
			_loading = false;
		}

		private void InitPanelUI()
		{
			SingletonBase<PanelManager>.Instance.SetPanelActive("panel_login", true);
		}

		/// <summary>
		/// Waits one second, then hands the token to the callback; HandledFacebookLogin passes
		/// LoginGameServerFromFB.
		/// </summary>
		private IEnumerator RunHorseLoading(Action<string> completionHandler, string loginToken)
		{
			// avoid first frame loading quickly hide
			yield return new WaitForSeconds(1f);

			completionHandler(loginToken);
		}

		private void LoginGameServerFromFB(string loginToken)
		{
			SingletonBase<WebManager>.Instance.LoginFromFB(loginToken);
		}

		/// <summary>
		/// Uses the first stored account of type LOGIN_WEB_TYPE_FACEBOOK: it shows the loading
		/// screen and logs in with that account's token after the delay. With no such account,
		/// LoginGameServerFromFB runs at once, with no token, no delay and no loading screen shown
		/// here.
		/// </summary>
		private void HandledFacebookLogin()
		{
			AccContainer accContainer = SingletonBase<DataContainerManager>.Instance.GetDataContainer<AccContainer>();
			foreach (AccInfoStruct accInfo in accContainer.AccInfoList)
			{
				// different branches  calling api/login
				if (accInfo.loginWebType == DefLoginType.LOGIN_WEB_TYPE_FACEBOOK)
				{
					SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, true);

					// delay the login call so the loading screen does not hide too quickly.
					StartCoroutine(RunHorseLoading(LoginGameServerFromFB, accInfo.loginToken));

					return;
				}
			}

			LoginGameServerFromFB(string.Empty);
		}

		/// <summary>
		/// Builds the GID login request: six fields keyed "0" to "5" go into a JSON object whose
		/// text becomes argument {1} of the WebPath format string. Field 5 is the MD5 hash of gid
		/// followed directly by pwd; for example gid "a1" and pwd "b2" hash the text "a1b2".
		/// </summary>
		private void HandledLoginGameServer(string gid, string pwd)
		{
			string encryptTxt = gid + pwd;
			string key = MD5Hash.Compute(encryptTxt);
			
			JsonData apiParams = new JsonData();
			apiParams["0"] = gid;
			apiParams["1"] = SingletonBase<WebManager>.Instance.GetRegionLanguage();
			apiParams["2"] = GameDevice.GetLoginDeviceType();
			apiParams["3"] = ConfigVersion.Version;
			apiParams["4"] = pwd;
			apiParams["5"] = key;

			string gidParam = apiParams.ToJson();

			// The same port value is formatted into the URL as argument {0} and also passed as the
			// second list element, so LoginFromGID receives both.
			const int port = 10;
			
			string getURL = string.Format(SingletonBase<WebManager>.Instance.WebPath, port, gidParam);

			ArrayList url = new ArrayList();
			url.Add(getURL);
			url.Add(port);

			SingletonBase<WebManager>.Instance.LoginFromGID(url);
		}

		/// <summary>
		/// Logs in with the first stored LOGIN_WEB_TYPE_EXTERNAL_ACC account that has a uid,
		/// through HandledLoginGameServer; otherwise it falls back to LoginFromFrontend. The
		/// loading screen is shown before the request on both paths.
		/// </summary>
		private void HandledFrontedRegister()
		{
			AccContainer accContainer = SingletonBase<DataContainerManager>.Instance.GetDataContainer<AccContainer>();
			
			foreach (AccInfoStruct info in accContainer.AccInfoList)
			{
				// different branches  calling api/login
				if (info.loginWebType == DefLoginType.LOGIN_WEB_TYPE_EXTERNAL_ACC 
				    && !String.IsNullOrEmpty(info.loginWebUid))
				{
					SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, true);
					HandledLoginGameServer(info.loginWebUid, info.loginWebPwd);
					return;
				}
			}
			
			SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, true);
			SingletonBase<WebManager>.Instance.LoginFromFrontend(string.Empty);
		}

		/// <summary>
		/// Sends host, port, account and password to LoginFromAcc as an untyped list in that fixed
		/// order.
		/// </summary>
		private void HandledInternalAccLogin()
		{
			ArrayList info = new ArrayList();
			info.Add(_host);
			info.Add(_port);
			info.Add(_acc);
			info.Add(_pw);
			SingletonBase<WebManager>.Instance.LoginFromAcc(info);
		}

		/// <summary>
		/// Opens the account-naming sub-scene and hides the main group; ResetSceneBtnEventDelegate
		/// shows the group again.
		/// </summary>
		private void HandledInputAccountLogin()
		{
			Switch2SubScene("account_naming");
			if (null != _panelLogin)
			{
				_panelLogin.GroupMajorLgoin.SetActive(false);				
			}
		}

		private void HandledClearGameData()
		{
			if (null != _panelLogin)
			{
				_panelLogin.HandledClearGameData();
			}
		}
		
		private void HandledLinkFansWebsite()
		{
			Application.OpenURL("https://fans.example/webgame/app/app.php?id=202");
		}

		private void HandledLinkGameRuleWebsite()
		{
			SingletonBase<ReportManager>.Instance.runWebView("http://rules.example/service/OnlineGame_Agreement.aspx", null);
		}

		/// <summary>
		/// The ids match those registered in SetPanelEventListener; events 5 and 6 are received but
		/// take no action, and any other id is logged.
		/// </summary>
		private void OnBtnClick(PanelLoginEvent e)
		{
			switch (e.EventType)
			{
				case 1:
					HandledFacebookLogin();
					break;

				case 2:
					HandledFrontedRegister();
					break;

				case 3:
					HandledInputAccountLogin();
					break;

				case 4:
					HandledInternalAccLogin();
					break;

				case 5:
					break;

				case 6:
					break;

				case 7:
					HandledClearGameData();
					break;
				
				case 8:
					HandledLinkFansWebsite();
					break;
				
				case 9:
					HandledLinkGameRuleWebsite();
					break;

				default:
					Log.Error("unknown event type({0})", e.EventType);
					break;
			}
		}

		/// <summary>
		/// Adds or removes the same nine handlers; the cast selects AddListener so that both
		/// branches of the conditional have one delegate type. Adding and removing must stay
		/// symmetric, or handlers stay attached after disable.
		/// </summary>
		private void SetPanelEventListener(bool listen)
		{
			if (null != _panelLogin)
			{
				var action = listen ? (Action<int, Action<PanelLoginEvent>>)(_panelLogin.Event.AddListener): _panelLogin.Event.RemoveListener;
				action(1, OnBtnClick);
				action(2, OnBtnClick);
				action(3, OnBtnClick);
				action(4, OnBtnClick);
				action(5, OnBtnClick);
				action(6, OnBtnClick);
				action(7, OnBtnClick);
				action(8, OnBtnClick);
				action(9, OnBtnClick);
			}
		}

		/// <summary>
		/// Called after the first load and on every later enable; it does nothing until
		/// PreloadAssets has set _initLoadDone, then shows the panel, attaches listeners and ends
		/// the loading state.
		/// </summary>
		private void PreloadAssetsDone()
		{
			if (!_initLoadDone)
			{
				Log.Error("PreloadAssets is not done.");
				return;
			}

			InitPanelUI();
			SetPanelEventListener(true);

			_loading = false;
		}
		
		/// <summary>
		/// Polls the PanelManager request once per frame; on an exception it logs the error, clears
		/// _loading and leaves _panelLogin null, which PreloadAssets treats as a failed load.
		/// </summary>
		private IEnumerator LoadPanel(string panelName, Transform parent)
		{
			LoadPanelRequest req = SingletonBase<PanelManager>.Instance.LoadPanel(panelName, parent);
			while (!req.IsDone)
			{
				yield return null;
			}
			
			if (null != req.PanelException)
			{
				Log.Error("{0}", req.PanelException.ToString());
				_loading = false;
				yield break;
			}
			
			_panelLogin = req.Panel as PanelLogin;
			_panelLogin.SetParent(this);
		}
		
		/// <summary>
		/// Steps the aggregator once per frame. Only when _panelLogin was set does it mark the load
		/// done, wire up the panel and call EnableScene, so after a failed load _initLoadDone stays
		/// false and the next enable tries again.
		/// </summary>
		private IEnumerator PreloadAssets()
		{
			_loading = true;

			CoroutineAggregator aggregator = new CoroutineAggregator();
			
			aggregator.AddCoroutine(LoadPanel("panel_login", this.PanelAnchor.transform), 0);
			
			IEnumerator aggregatorEnum = aggregator.ExecuteAll();
			while (aggregatorEnum.MoveNext())
			{
				yield return null;
			}
			
			if (null == _panelLogin)
			{
				_loading = false;
				yield break;
			}
			
			_initLoadDone = true;
			PreloadAssetsDone();

			SingletonBase<SceneManager>.Instance.EnableScene();
			yield break;
		}
		
		/// <summary>
		/// Sets what the lobby should show, with ShouldShowSign copied from SignContainer.IsSignIn,
		/// then waits 0.1 s before switching with the loading screen.
		/// </summary>
		private IEnumerator RunSwitchLobby()
		{
			Player.Instance.PlayerSetting.ShouldShowSign = SingletonBase<DataContainerManager>.Instance.GetDataContainer<SignContainer>().IsSignIn;
			Player.Instance.PlayerSetting.ShouldShowBulletin = true;
			Player.Instance.PlayerSetting.ShouldShowPaymentGeneral = true;
			Player.Instance.PlayerSetting.ShouldShowPaymentLucky = true;

			yield return new WaitForSeconds(0.1f);

			bool bShowLoading = true;
			SingletonBase<SceneManager>.Instance.SwitchScene("lobby", bShowLoading);
		}

		#region SceneBase Override 

		/// <summary>
		/// Names the scene and installs the login network receiver before any enable.
		/// </summary>
		protected override void OnSceneAwake()
		{
			SceneName = "login";
			netReceiver = new NetReceiverLogin();
		}
		
		protected override void OnSceneStart()
		{

		}

		/// <summary>
		/// Escape first backs out of an open sub-scene; when none is open it toggles the leave
		/// sub-scene.
		/// </summary>
		protected override void OnSceneUpdate()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (null != curSubScene)
				{
					ResetSceneBtnEventDelegate();
				}
				else
				{
					Switch2SubSceneLeave();
				}
			}
		}

		/// <summary>
		/// Resets the teaching step to 1 on every enable. A load that is already running is left
		/// alone; otherwise the first enable loads the panel and later enables only reactivate it.
		/// </summary>
		protected override void OnSceneEnabled()
		{
			Init();

			Player.Instance.PlayerTeaching.nowStep = 1;

			if (!_loading)
			{
				if (!_initLoadDone)
				{
					StartCoroutine(PreloadAssets());
				}
				else
				{
					PreloadAssetsDone();
				}
			}
		}

		/// <summary>
		/// StopAllCoroutines cancels the load and also any other coroutine of this scene, such as a
		/// pending RunHorseLoading; _loading is reset so the next enable starts the load again.
		/// </summary>
		protected override void OnSceneDisabled()
		{
			if (_loading)
			{
				StopAllCoroutines();
				_loading = false;
			}
			
			if (null != _panelLogin)
			{
				SetPanelEventListener(false);
				_panelLogin.SetActive(false);
			}
		}

		protected override void OnSceneDestroy()
		{
			UnInit();
		}

		protected override void OnScenePreload()
		{
		}
		
		protected override void OnSceneSwitched()
		{
			PartytrackLaunch.Start();
		}

		#endregion


		/// <summary>
		/// Opens the leave sub-scene, switches to it from any other open sub-scene, or closes it
		/// when it is already the open one.
		/// </summary>
		public void Switch2SubSceneLeave()
		{
			if (!curSubScene)
			{
				SwitchSubScene("leave", false);
			}
			else
			{
				if (curSubScene.SceneName != "leave")
				{
					SwitchSubScene("leave", false);
				}
				else
				{
					CloseSubScene(curSubScene);
				}
			}
		}
	}
}
