/*
 * Game explanation panel. Enabling it starts a coroutine that waits, a frame at a time, until
 * every collected child UISprite has an atlas. The close button switches the scene's
 * "game_explain" sub-scene.
 */
using System.Collections;
using Game.Core.Common;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using UnityEngine;

namespace Game.Gui.Panel
{
    public class PanelGameExplain : PanelBase
    {
        [SerializeField]
        GameObject _btnClosePanel;

        protected override void OnPanelAwake()
        {
            UIEventListener.Get(_btnClosePanel).onClick = ClosePanel;
        }

        protected override void OnPanelStart(){}


        protected override void OnPanelEnable()
        {

            StartCoroutine(InitPanel());
        }

        protected override void OnPanelDisable(){}

        protected override void OnPanelUpdate(){}

        protected override void OnPanelDestroy(){}

        private  IEnumerator InitPanel()
        {
            // GetComponentsInChildren without includeInactive collects only active sprites,
            // captured once when the coroutine starts.
            UISprite[] _sprites = gameObject.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < _sprites.Length; i++)
            { 
                // Sprites are checked in order, yielding one frame per pass while the current one
                // has no atlas; the coroutine then ends with no further action.
                while (_sprites[i].atlas == null)
                {
                    yield return null;
                }
            }
        }

        private void ClosePanel(GameObject btnObj)
        {
            SceneManager.Instance.CurScene.Switch2SubScene("game_explain");
            
        }


    }
}
