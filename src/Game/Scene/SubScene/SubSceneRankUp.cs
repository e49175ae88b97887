/*
 * Sub scene rank_up opens panel_rankup once the player's rank-up data and every friend it lists
 * are available. Enabling shows the loading screen and starts DoOpenPanel by name. That coroutine
 * ends in one of two ways: it cancels through CancelOpenSubScene, or it loads and activates the
 * panel and hides the loading screen. Disabling only hides the panel.
 */
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Play.Rank;
using UnityEngine;
using Game.Core.Common;
using System.Collections;
using Game.Play;

/// <summary>
/// the script of scene rankup
/// </summary>
namespace Game.Scene.SubScene
{
    public class SubSceneRankUp : SceneBase
    {
        [SerializeField]
        Transform _anchor;

        protected override void OnSceneAwake()
        {
            SceneName = "rank_up";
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
            if (SingletonBase<PanelManager>.Instance.PanelIsExist("panel_rankup"))
            {
                SingletonBase<PanelManager>.Instance.SetPanelActive("panel_rankup", false);
            }
        }

        protected override void OnSceneDestroy()
        {
            
        }


        #region fun

        void TryOpenPanel()
        {
            SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, true);
            StartCoroutine("DoOpenPanel");
        }

        #endregion


        #region  Coroutine

        /// <summary>
        /// 打开panel
        /// </summary>
        /// <returns></returns>
        IEnumerator DoOpenPanel()
        {
            RankUpData rankUpData = SingletonBase<Player>.Instance.PlayerRank.rankUpData;

            // With no rank-up data the sub scene is cancelled, which hides the loading screen opened
            // in TryOpenPanel.
            if (rankUpData == null)
            {
                CancelOpenSubScene();
                yield break;
            }

            // 等待好友的数据到来，否则直接取消该sub scene
            for (int i = 0; i < rankUpData.FirendsGid.Length; ++i)
            {
                int count = 0;
                // Each friend id gets its own wait counter. After 11 waits of 0.2 seconds, about
                // 2.2 seconds, count is 11, and the next failed check cancels the sub scene.
                while (SingletonBase<Player>.Instance.PlayerFriend.GetFriendData().ContainsKey(rankUpData.FirendsGid[i]) == false)
                {
                    if (count > 10)   // 等待2s
                    {
                        CancelOpenSubScene();
                        yield break;
                    }

                    yield return new WaitForSeconds(0.2f);
                    ++count;
                }
            }

            // The load is retried every 0.2 seconds until PanelIsExist reports the panel, with no
            // limit on attempts.
            while (!SingletonBase<PanelManager>.Instance.PanelIsExist("panel_rankup"))
            {
                SingletonBase<PanelManager>.Instance.LoadPanelAndActive("panel_rankup", _anchor);

                yield return new WaitForSeconds(0.2f);
            }

            SingletonBase<PanelManager>.Instance.SetPanelActive("panel_rankup", true);
            SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);

            yield break;
        }

        /// <summary>
        /// Runs from inside DoOpenPanel when data is missing or a friend times out. It stops the
        /// coroutine and calls the current scene's Switch2SubScene with this sub scene's own name.
        /// It also hides the loading screen that TryOpenPanel showed, and the caller then yields
        /// break.
        /// </summary>
        void CancelOpenSubScene()
        {
            StopCoroutine("DoOpenPanel");

            SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("rank_up");
            SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
        }
        #endregion


    }
}
