/*
 * Opens the mail panel only after every mail entry reports that its data is ready. Enabling asks
 * the server for mail, then starts a coroutine that shows the loading indicator and waits on each
 * mail's isReady flag in list order. It then loads the panel, retrying once per frame, hides the
 * indicator and activates the panel. Disabling hides the panel if it exists.
 */
using UnityEngine;
using System.Collections;
using TcpNet;
using Game.Core.Gui.Panel;

namespace Game.Scene.SubScene{
	public class SubSceneMail: Game.Core.Scene.SceneBase {
        public Transform Anchor;
        protected override void OnSceneAwake() {
            this.SceneName = "mail";
        }

        protected override void OnSceneStart() {
        }

        protected override void OnSceneUpdate() {
        }

        protected override void OnSceneEnabled() {
           // The request is sent before the coroutine starts so that the mail data the coroutine
           // polls is already being fetched.
           Game.Core.Common.SingletonBase<Game.Play.Player>.Instance.PlayerMail.OpenAndGetMailFromServer();
            
            
           StartCoroutine(TryOpenPanelMail());
        }
        
        private IEnumerator TryOpenPanelMail() {
            Game.Core.Common.SingletonBase<Game.Core.Scene.SceneManager>.Instance.ShowHorseLoading( Game.Core.Scene.LoadingType.normal, true );     
            
            // MailNum is re-read on each pass. With zero mails the loop is skipped and the panel
            // opens at once. Otherwise each entry is awaited in turn, so a slow first mail holds
            // up the rest.
            for(int i=0;i<Game.Core.Common.SingletonBase<Game.Play.Player>.Instance.PlayerMail.MailNum;++i)
            {
                Game.Option.Mail.MailDataBase data = Game.Core.Common.SingletonBase<Game.Play.Player>.Instance.PlayerMail.GetMailData(Game.Core.Common.SingletonBase<Game.Play.Player>.Instance.PlayerMail.MailList[i]);
                while(!data.isReady)
                    yield return null;
            }  
            
            var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
            while ( !menu.PanelIsExist("panel_mail") ) {
                menu.LoadPanelAndActive("panel_mail", Anchor);
                yield return null;
            }
            
            // The indicator is cleared before the panel is activated, so the panel appears as soon
            // as the loading overlay goes away.
            Game.Core.Common.SingletonBase<Game.Core.Scene.SceneManager>.Instance.ShowHorseLoading( Game.Core.Scene.LoadingType.normal, false );
            menu.SetPanelActive("panel_mail", true);
        }

        protected override void OnSceneDisabled() {
            var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
            if ( menu.PanelIsExist("panel_mail") ) {
                menu.SetPanelActive("panel_mail", false);
            }
        }

        protected override void OnSceneDestroy () {
        }

        protected override void OnScenePreload() {
        }

        protected override void OnSceneSwitched () {
        }
	}
}
