/*
 * Sub scene rank_top shows panel_rank_top once the loading screen is gone and hides the panel when
 * the sub scene is disabled. Enabling starts the Waiting coroutine by name. Waiting polls every
 * 0.5 seconds while the horse loading screen is shown, then loads the panel under _anchor or
 * reactivates the one that already exists.
 */
using UnityEngine;
using Game.Core.Scene;
using System.Collections;
using Game.Core.Common;
using Game.Core.Gui.Panel;

namespace Game.Scene.SubScene
{
    public class SubSceneRankTop : SceneBase
    {
        [SerializeField]
        Transform _anchor;

	    protected override void OnSceneAwake()
	    {
		    SceneName = "rank_top";

	    }

	    protected override void OnSceneStart()
	    {

	    }

	    protected override void OnSceneUpdate()
	    {

	    }

		protected override void OnSceneEnabled()
		{
            TryOpenPanel();
		}
		

	    protected override void OnSceneDisabled()
	    {
            // Stopping by name matches the start by name in TryOpenPanel, so a pending open cannot
            // reactivate the panel after the sub scene is disabled.
            StopCoroutine("Waiting");

            if (SingletonBase<PanelManager>.Instance.PanelIsExist("panel_rank_top"))
            {
                SingletonBase<PanelManager>.Instance.SetPanelActive("panel_rank_top", false);
            }
	    }

	    protected override void OnSceneDestroy()
	    {
		
	    }

        #region fun
        void TryOpenPanel()
        {
            StartCoroutine("Waiting");
        }
        #endregion

        #region Coroutine
        IEnumerator Waiting()
        {
            while(SingletonBase<SceneManager>.Instance.IsShowHorseLoading())
            {
                yield return new WaitForSeconds(0.5f);
            }

            if(!SingletonBase<PanelManager>.Instance.PanelIsExist("panel_rank_top"))
            {
                SingletonBase<PanelManager>.Instance.LoadPanelAndActive("panel_rank_top", _anchor);
            }
            else
            {
                SingletonBase<PanelManager>.Instance.SetPanelActive("panel_rank_top", true);
            }
        }
        #endregion


    }
}
