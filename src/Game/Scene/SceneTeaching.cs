/*
 * Runs the teaching scene: awake disables the scene, installs the teaching network receiver and
 * takes the gamble sound container, whose music and sound start when the scene starts. Enabling
 * the scene starts WaitLoadPanel, which keeps requesting the teaching panel until it exists, waits
 * for the gamble sound to be ready and a further 0.3 seconds, then enables the scene. Preloading
 * loads the racing panel and the race course for the player's game type, and disabling stops the
 * music and hides the teaching panel.
 */
using Game.Core.Asset;
using Game.Core.Common;
using Game.Core.Conf;
using Game.Core.Data;
using Game.Core.Scene;
using Game.Gui.Panel;
using Game.Ingame;
using System.Collections;
using UnityEngine;
using Game.Core.Gui.Panel;
using Game.Net;
using Game.Net.NetReceiver;
using Game.Common;
using Game.Gamble;
using Game.Conf;
using Game.Play;



namespace Game.Scene
{
    public class SceneTeaching : SceneBase
    {
        GambleSound _gambleSound;
        [SerializeField]
        /// <summary>
        /// 載入面板生成的位置
        /// </summary>
        private Transform ancCenter;

        public SceneTeaching() : base()
        {
        }

        protected override void OnSceneAwake()
        {
            // Stays disabled until WaitLoadPanel finishes and enables it.
            SceneManager.Instance.DisableScene();
            //底下註冊網路
            netReceiver = new NetReceiverTeaching();
            SceneName = "teaching";
            _gambleSound = SingletonBase<DataContainerManager>.Instance.GetDataContainer<GambleSound>();
        }

        protected override void OnSceneStart()
        {
            _gambleSound.StartGambleMusic();
            _gambleSound.StartGambleSound();
        }

        protected override void OnSceneUpdate()
        {

        }

        protected override void OnSceneEnabled()
        {
            StartCoroutine(WaitLoadPanel());
        }

        protected override void OnSceneDisabled()
        {
            SingletonBase<DataContainerManager>.Instance.GetDataContainer<GambleSound>().StopGambleMusic();
            if (PanelManager.Instance.PanelIsExist("panel_teaching"))
            {
                PanelManager.Instance.SetPanelActive("panel_teaching", false);
            }
        }

        protected override void OnSceneDestroy()
        {

        }

        protected override void OnScenePreload()
        {
            // The racing panel is loaded without being activated, under the center anchor,
            // together with the race course for the current game type.
            PanelManager.Instance.LoadPanel("panel_racing", ancCenter);
            var raceCourseManager = new InGameManager();
            raceCourseManager.LoadRacecourse(InGameDefine.RACEING_SCENE_3DOBJ[SingletonBase<Player>.Instance.PlayerInfo.gameType]);
        }

        protected override void OnSceneSwitched()
        {

        }

        protected override void OnSubSceneIsDone(string subSceneName)
        {
            // Marks a finished sub-scene as fully loaded.
            GetSubScene(subSceneName).Progress = 1f;
        }

        public void Switch2RacingScene()
        {
            SceneManager.Instance.SwitchScene("racing", true);
        }

        private void RegisterRcvdFun()
        {
           
        }

        /// <summary>
        /// 強制等教學面板建立完成
        /// </summary>
        /// <returns></returns>
        IEnumerator WaitLoadPanel()
        {
            while (!PanelManager.Instance.PanelIsExist("panel_teaching"))
            {
                // panel module bug 重複loading 導致panel數量增加 強制移除
                var strayPanel = GameObject.FindObjectOfType(typeof(PanelTeaching)) as PanelTeaching;
                if (strayPanel != null) GameObject.Destroy(strayPanel.gameObject);
                // The load is requested again every frame until the panel manager reports that the
                // panel exists.
                PanelManager.Instance.LoadPanelAndActive("panel_teaching", ancCenter);
                yield return null;
            }
            // Polls each frame with no timeout until the gamble sound is ready.
            while(!GambleSound.isReady)
            {
                yield return null;
            }
            yield return new WaitForSeconds(0.3f);
            SceneManager.Instance.EnableScene();
        }

    }
}
