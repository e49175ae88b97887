/*
 * Shows a rating prompt that offers one of three destinations, selected by
 * GambleData._appraiseType. When the panel starts it waits for every child sprite's atlas, then
 * shows the group matching the type. Confirming sends a message carrying the type, opens a web
 * view for type 1 or an external link for types 2 and 3, and then switches the "appraise"
 * sub-scene just as closing does. Any other type shows no group and opens nothing, but still sends
 * the message and switches.
 */
using UnityEngine;

namespace Game.Gui.Panel
{
    public class PanelAppraise : Core.Gui.Panel.PanelBase
    {
        [SerializeField]
        private GameObject _group_GoToWebFBObj;

        [SerializeField]
        private GameObject _group_GoToWebGooglePlayObj;

        [SerializeField]
        private GameObject _group_GoToWebIOSObj;

        [SerializeField]
        private GameObject _btnDetermine;

        [SerializeField]
        private GameObject _btnClosePanel;

        [SerializeField]
        private UISprite _SpriteTital;
 
        protected override void OnPanelAwake()
        {
            UIEventListener.Get(this._btnClosePanel).onClick = this.OnClosePanel;
            UIEventListener.Get(this._btnDetermine).onClick = this.OnGoToWeb;
        }

        protected override void OnPanelStart()
        {
            // Runs on start rather than enable, so the shown group does not update if the type
            // changes while the panel is only re-enabled.
            this.InitPanel();
        }

        protected override void OnPanelEnable()
        {
        }

        protected override void OnPanelDisable()
        {
        }

        protected override void OnPanelUpdate()
        {
        }

        protected override void OnPanelDestroy()
        {
        }

        public void InitPanel()
        {
            this.StartCoroutine(this.WaitAtlasTimeAndShowUI());
           
        }

        /// <summary>
        /// Yields a frame for each sprite whose atlas is still null before showing any group.
        /// </summary>
        private System.Collections.IEnumerator WaitAtlasTimeAndShowUI()
        {
            var _sprites = base.gameObject.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < _sprites.Length; i++)
            {
                while (_sprites[i].atlas == null)
                {
                    yield return null;
                }
            }
           
            this.ShowGotoWebObj();
        }

        private void OnClosePanel(GameObject btnObj)
        {
            Core.Common.SingletonBase<Core.Scene.SceneManager>.Instance.CurScene.Switch2SubScene("appraise");
        }

        private void OnGoToWeb(GameObject btnObj)
        {
            // The message is sent before any link is opened and for every type, including ones the
            // switch does not handle.
            Core.Common.SingletonBase<Net.Gamble.GambleSendAgent>.Instance.SendHasBeenGoToWebMsg(Core.Common.SingletonBase<Gamble.GambleData>.Instance._appraiseType);

            switch(Core.Common.SingletonBase<Gamble.GambleData>.Instance._appraiseType)
            {
            case 1:
                Core.Common.SingletonBase<ReportManager>.Instance.runWebView("https://www.facebook.com/examplegamepage?", null);
                break;
            case 2:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.racinggame");
                break;
            case 3:
                Application.OpenURL("https://itunes.apple.com/app/example-racing-game/id0000000000?mt=8");
                break;
            }
            // Switches the sub-scene after the link opens, matching what the close button does.
            Core.Common.SingletonBase<Core.Scene.SceneManager>.Instance.CurScene.Switch2SubScene("appraise");
        }

        private void ShowGotoWebObj()
        {
            // All three groups are hidden first, so an unknown type leaves none visible.
            this._group_GoToWebFBObj.SetActive(false);
            this._group_GoToWebGooglePlayObj.SetActive(false);
            this._group_GoToWebIOSObj.SetActive(false);
            switch (Core.Common.SingletonBase<Gamble.GambleData>.Instance._appraiseType)
            {
                case 1:
                    this._group_GoToWebFBObj.SetActive(true);
                    break;
                case 2:
                    this._group_GoToWebGooglePlayObj.SetActive(true);
                    break;
                case 3:
                    this._group_GoToWebIOSObj.SetActive(true);
                    break;
            }
        }
    }
}
