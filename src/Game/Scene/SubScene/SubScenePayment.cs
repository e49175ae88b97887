/*
 * Opens the payment screen along one of two paths chosen by the patch config's ApkMode. In MyCard
 * mode, a report is sent through ReportManager at most once per LinkInterval seconds, and a
 * callback is registered to switch back to the "payment" sub-scene when the web view closes.
 * Inside the interval, the scene switches to "payment" at once. In every other mode, open-payment
 * and VIP-info commands go to the server, and the coroutine waits for GeneralData.isReady before
 * showing the panel. Disabling stops the coroutine, hides the panel and loading indicator, and
 * sends the close-payment command.
 */
using UnityEngine;
using System.Collections;
using TcpNet;
using Game.Core.Common;
using Game.Net.NetCmd;
using Game.Conf;
using Game.Core.Conf;
using Game.Payment;
using System.Collections.Generic;

namespace Game.Scene.SubScene{
	public class SubScenePayment : Game.Core.Scene.SceneBase {

    
		[SerializeField]
		private Transform anchor = null;
    
		/// <summary>
		/// The Time.time of the last MyCard report. It starts at 0, so the first report needs
		/// Time.time to exceed LinkInterval itself.
		/// </summary>
		private float _platformTimer = 0;
    
    
		protected override void OnSceneAwake() {
			this.SceneName = "payment";
			
			// Runs once per component lifetime, at awake, so in-app purchase is set up before any
			// enable.
			SingletonBase<PaymentCenter>.Instance.InitInAppPurchase ();
		}
        
		protected override void OnSceneStart() {
	
		}
        
		protected override void OnSceneUpdate() {
		}
        
		protected override void OnSceneEnabled() {
			
			// Started by name so that OnSceneDisabled can stop it with the matching string. Both
			// strings must change together if the method is renamed.
			StartCoroutine("CheckDataReady");
		}
        
		protected override void OnSceneDisabled() {
			StopCoroutine("CheckDataReady");
			var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
			if ( menu.PanelIsExist("panel_payment") ) {
				menu.SetPanelActive("panel_payment", false);
				// The flag is cleared only when the panel exists. If the panel never loaded, the
				// flag is left as it was.
				Game.Core.Common.SingletonBase<Game.Play.Player>.Instance.PlayerSetting.ShouldShowPaymentGeneral = false;
			}
			Game.Core.Common.SingletonBase<Game.Core.Scene.SceneManager>.Instance.ShowHorseLoading( Game.Core.Scene.LoadingType.normal, false );
			// Sent on every disable, whichever path the enable took.
			SendClosePaymentCmd();
		}
        
		protected override void OnSceneDestroy () {
		}
        
		protected override void OnScenePreload() {
		}
        
		IEnumerator CheckDataReady() {
			var cp = SingletonBase<ConfigManager>.Instance.GetConfigPatchInstance();

			if ( cp.ApkMode == APK_MODE.MyCard )
			{
				Game.Core.Common.SingletonBase<Game.Play.Player>.Instance.PlayerSetting.ShouldShowPaymentGeneral = false;
				var confPlatform = Game.Core.Common.SingletonBase<Game.Core.Conf.ConfigManager>.Instance.GetConfig<Game.Conf.ConfigPlatform>();

				// Example: with LinkInterval 10 and a last report at 100, an enable at 105 takes
				// the else branch. An enable at 111 reports again and moves the timer to 111.
				if (Time.time > _platformTimer + confPlatform.LinkInterval)
				{

					Game.Core.Common.SingletonBase<Game.Core.Scene.SceneManager>.Instance.ShowHorseLoading( Game.Core.Scene.LoadingType.normal, true );

					double time = ReportManager.getNowUTCTime();
					// The payload includes the current UTC time from ReportManager.
					SingletonBase<ReportManager>.Instance.UjReportMP(new ArrayList{0, time, 3, 0});

					// Assigned with = rather than +=, so it replaces any earlier handler. When the
					// web view closes, it switches back to "payment" and clears the
					// general-payment flag.
					SingletonBase<ReportManager>.Instance.onDestroyWebView = delegate()
					{
						Game.Core.Common.SingletonBase<Game.Core.Scene.SceneManager>.Instance.CurScene.Switch2SubScene("payment");
						Game.Core.Common.SingletonBase<Game.Play.Player>.Instance.PlayerSetting.ShouldShowPaymentGeneral = false;
					};

					// Recorded after the report so that enables within the next LinkInterval
					// seconds skip the report.
					_platformTimer = Time.time;
				}
				else
				{
					// No report is sent inside the interval. The current scene is asked to switch
					// to "payment" directly.
					Game.Core.Common.SingletonBase<Game.Core.Scene.SceneManager>.Instance.CurScene.Switch2SubScene("payment");
				}
			}
			else
			{
				// Sent before the wait so that the server replies can mark GeneralData ready. The
				// loop below has no timeout.
				SendOpenPaymentCmd();
				SendGetVipInfoCmd();

				Game.Core.Common.SingletonBase<Game.Core.Scene.SceneManager>.Instance.ShowHorseLoading( Game.Core.Scene.LoadingType.normal, true );

				while ( !SingletonBase<Game.Play.Player>.Instance.PlayerPayment.GeneralData.isReady ) {
					yield return null;
				}
            
				Game.Core.Common.SingletonBase<Game.Core.Scene.SceneManager>.Instance.ShowHorseLoading(Game.Core.Scene.LoadingType.normal, false);
			
				OnPayItemDataReady();
			}
		}
        
		private void SendGetVipInfoCmd(){
			int num = 0;
			// Packet layout: a short subcommand, then two ints, both 0 for the VIP-info request.
			TcpNet.FlashRequestWithStr request = new TcpNet.FlashRequestWithStr( NetSendCmd.CMD_ACTION );
			request.writeShort( NetSendSubCmd.ACT_TYPE_GET_VIP_INFO );
			request.writeInt ( num );
			request.writeInt ( num );
			Game.Core.Common.SingletonBase<Game.Core.TcpNet.NetAgent>.Instance.Send( request.getPacketData() );
		}
        
		/// <summary>
		/// Open and close share the same layout and differ only in the first int: 1 here, 0 in
		/// SendClosePaymentCmd.
		/// </summary>
		private void SendOpenPaymentCmd(){
			TcpNet.FlashRequestWithStr request = new TcpNet.FlashRequestWithStr( NetSendCmd.CMD_ACTION );
			int value = 1;
			int valueB = 0;
			request.writeShort( NetSendSubCmd.ACT_TYPE_PAYMENT );
			request.writeInt(value);
			request.writeInt(valueB);
			Game.Core.Common.SingletonBase<Game.Core.TcpNet.NetAgent>.Instance.Send( request.getPacketData() );
		}
        
		private void SendClosePaymentCmd(){
			TcpNet.FlashRequestWithStr request = new TcpNet.FlashRequestWithStr( NetSendCmd.CMD_ACTION );
			int value = 0;
			int valueB = 0;
			request.writeShort( NetSendSubCmd.ACT_TYPE_PAYMENT );
			request.writeInt(value);
			request.writeInt(valueB);
			Game.Core.Common.SingletonBase<Game.Core.TcpNet.NetAgent>.Instance.Send( request.getPacketData() );
		}

		/// <summary>
		/// Reactivates an existing panel, or loads and activates it on the first visit.
		/// </summary>
		void OnPayItemDataReady() {
			var menu = SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
			if ( menu.PanelIsExist("panel_payment") ) {
				menu.SetPanelActive("panel_payment", true);
			}
			else {
				menu.LoadPanelAndActive("panel_payment", anchor);
			}
		}

		protected override void OnSceneSwitched () {
		}
	}
}
