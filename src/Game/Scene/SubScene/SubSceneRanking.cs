/*
 * Sub scene ranking requests rank data and then shows panel_ranking. Enabling sends an open rank
 * action with parameter 0 and starts TryOpenRank. TryOpenRank shows the loading screen and polls
 * every 0.2 seconds until CheckRankDataReady is true. It then loads the panel under Anchor until
 * it exists, hides loading and activates the panel. Disabling only hides the panel.
 */
using UnityEngine;
using System.Collections;
using Game.Core.Common;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Play;



namespace Game.Scene.SubScene
{
    public class SubSceneRanking : SceneBase
    {
        public Transform Anchor;

        protected override void OnSceneAwake()
        {
            SceneName = "ranking";
        }

        protected override void OnSceneStart()
        {
        }

        protected override void OnSceneUpdate()
        {
        }

        protected override void OnSceneEnabled()
        {
            SingletonBase<Player>.Instance.PlayerRank.SendRankAct(Game.Play.Rank.PlayerRank.RANK_ACT_TYPE_OPEN, 0);
            StartCoroutine(TryOpenRank());
        }

        protected override void OnSceneDisabled()
        {
            if(SingletonBase<PanelManager>.Instance.PanelIsExist("panel_ranking"))
            {
                SingletonBase<PanelManager>.Instance.SetPanelActive("panel_ranking", false);
            }
        }

        protected override void OnSceneDestroy()
        {
        }
        protected override void OnScenePreload()
        {
            
        }

        protected override void OnSceneSwitched()
        {
            
        }

        #region Coroutine
        IEnumerator TryOpenRank()
        {
            SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, true);
            // This wait has no time limit, unlike the friend wait in the rank-up sub scene, so the
            // loading screen stays up until CheckRankDataReady returns true.
            while (!SingletonBase<Player>.Instance.PlayerRank.CheckRankDataReady())
            {
                yield return new WaitForSeconds(0.2f);
            }

            while (!SingletonBase<PanelManager>.Instance.PanelIsExist("panel_ranking"))
            {
                SingletonBase<PanelManager>.Instance.LoadPanelAndActive("panel_ranking", Anchor);

                yield return new WaitForSeconds(0.2f);
            }

            SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
            SingletonBase<PanelManager>.Instance.SetPanelActive("panel_ranking", true);
        }
        #endregion


    }
}
