/*
 * Shows an explanation panel that only waits for its sprites' atlases and closes through the
 * ob_Explain sub-scene switch.
 */
using System.Collections;
using System.Collections.Generic;

using Game.Core.Gui.Panel;
using Game.Core.Event;
using Game.Core.Common;
using Game.Core.Scene;
using Game.Play;

using UnityEngine;
using Game.Payment;
using Game.Play.Payment;
using Game.Core.Data;

namespace Game.Gui.Panel
{
    public class PanelObExplain : PanelBase
    {

        #region SerializeField

        [SerializeField]
            private GameObject _btnClosePanel;

        #endregion

        #region override

        protected override void OnPanelAwake()
        {
            UIEventListener.Get(_btnClosePanel).onClick = ClosePanel;
        }

        protected override void OnPanelStart()
        {
        }

        protected override void OnPanelEnable()
        {
            StartCoroutine(InitPanel());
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

        #endregion

        /// <summary>
        /// Yields one frame at a time until each child UISprite reports an atlas; nothing runs
        /// after the wait.
        /// </summary>
        private IEnumerator InitPanel()
        {
            UISprite[] _sprites = this.gameObject.GetComponentsInChildren<UISprite>();

            for (int i = 0; i < _sprites.Length; i++)
            {
                while (_sprites[i].atlas == null)
                {
                    yield return null;
                }
            }
        }

        private void ClosePanel(GameObject btnObj)
        {
            // Closing goes through the scene's Switch2SubScene with ob_Explain rather than
            // disabling the object.
            SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("ob_Explain");
        }

    }
}
