/*
 * Panel wrapping a WHRRanking control whose object is activated and deactivated along with the
 * panel. The close button switches the current scene's "rank_st" sub scene.
 */
using UnityEngine;

using Game.Core.Common;
using Game.Core.Design;
using Game.Core.Gui.Panel;

using Game.Common;
using Game.Design;
using Game.Play;
using Game.Play.Rank;
using Game.Option.Rank;

using SceneMgr = Game.Core.Scene.SceneManager;

namespace Game.Gui.Panel
{
    public class PanelRankSt : PanelBase
    {
        [SerializeField]
        private GameObject _btnClose;

        [SerializeField]
        private WHRRanking _rankCtrl;

        protected override void OnPanelAwake ()
        {
            UIEventListener.Get(_btnClose).onClick = OnBtnCloseClick;
        }

		protected override void OnPanelStart ()
		{}

		protected override void OnPanelUpdate ()
		{}

		/// <summary>
		/// Keeps the ranking control inactive whenever the panel itself is hidden.
		/// </summary>
		protected override void OnPanelEnable ()
		{
			_rankCtrl.gameObject.SetActive(true);
		}

		protected override void OnPanelDisable ()
		{
			_rankCtrl.gameObject.SetActive(false);
		}

		protected override void OnPanelDestroy ()
		{}

		private void OnBtnCloseClick(GameObject btn)
        {
			SingletonBase<SceneMgr>.Instance.CurScene.Switch2SubScene("rank_st");
        }
    }
}
