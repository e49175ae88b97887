/*
 * Runs the HHR betting scene along the same lines as the other gamble scene. It finds its UI
 * anchor by path on awake, keeps the scene disabled, and re-enables it once a coroutine has loaded
 * panel_hhr_bet and the gamble sound data is ready. Unlike the other gamble scene, this one
 * retries every frame instead of every 0.2 seconds, loads no panel_gm_ctrl panel, and waits an
 * extra 0.3 seconds before enabling. The bet panel's return-to-lobby click sends a lobby request
 * and plays a button sound.
 */
using UnityEngine;
using System.Collections;
using System;
using Game.Core.Common;
using Game.Core.Scene;
using Game.Core.Gui.Panel;
using Game.Design.Table;
using Game.Core.Data;
using Game.Core.Design;
using Game.Gamble;
using Game.Net;
using Game.Net.NetReceiver;
using Game.Ingame;
using Game.Play;
using Game.Gui.Panel;

namespace Game.Scene
{
    public class SceneHHRGamble : SceneBase
    {
        public LevelSettingDesignTable _levelSettingTable;

        Transform transUI;
        Transform transCamera;
        /// <summary>
        /// Resolved in OnSceneAwake; every panel this scene loads, including the one loaded in
        /// OnScenePreload, uses it as its parent.
        /// </summary>
        Transform ancCenter;
        GambleSound _gambleSound;

        public SceneHHRGamble()
            : base()
        {
            
        }

        #region child api override
        protected override void OnSceneAwake()
        {
            // The hierarchy must contain SceneHHRGambleUI/Camera/Anchor_Center. If an earlier Find
            // returns null, the next Find throws.
            transUI = transform.Find("SceneHHRGambleUI");
            transCamera = transUI.Find("Camera");
            ancCenter = transCamera.Find("Anchor_Center");
            // The scene stays disabled until WaitLoadPanel reaches its end.
            SingletonBase<SceneManager>.Instance.DisableScene();
            netReceiver = new NetReceiverHHRGamble();
        }

        protected override void OnSceneStart()
        {

        }

        protected override void OnSceneUpdate()
        {
            // Escape closes an open sub-scene first, and opens the leave sub-scene only when none
            // is open.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (curSubScene != null)
                {
                    CloseSubScene(curSubScene);
                }
                else
                {
                    Switch2SubScene("leave");
                }
            }
        }

        protected override void OnSceneEnabled()
        {

            // Each enable starts a new loading pass that ends by enabling the scene.
            StartCoroutine(WaitLoadPanel());

        }

        protected override void OnSceneDisabled()
        {
            // The panel is hidden only if it exists.
            if (SingletonBase<PanelManager>.Instance.PanelIsExist("panel_hhr_bet"))
            {
                SingletonBase<PanelManager>.Instance.SetPanelActive("panel_hhr_bet", false);
            }
        }

        protected override void OnSceneDestroy()
        {

        }

        protected override void OnScenePreload()
        {
            //panel racing
            SingletonBase<PanelManager>.Instance.LoadPanel("panel_racing", ancCenter);
            InGameManager inGameManager = new InGameManager();
            // The player's gameType is the index that selects the racecourse object.
            inGameManager.LoadRacecourse(InGameDefine.RACEING_SCENE_3DOBJ[SingletonBase<Player>.Instance.PlayerInfo.gameType]);
        }

        protected override void OnSceneSwitched()
        {
        }

        protected override void OnSubSceneIsDone(string subSceneName)
        {
            GetSubScene(subSceneName).Progress = 1f;
        }

        /// <summary>
        /// 切换到Racing场景
        /// </summary>
        public void Switch2RacingScene()
        {
            SingletonBase<SceneManager>.Instance.SwitchScene("racing", true);
        }
        #endregion

        private void RegisterRcvdFun()
        {

        }

        IEnumerator WaitLoadPanel()
        {

            // Before each load attempt, any stray PanelHHRBet is destroyed so that only one copy
            // exists. This loop retries every frame rather than on a timer.
            while (!SingletonBase<PanelManager>.Instance.PanelIsExist("panel_hhr_bet"))
            {
                    var strayPanel = UnityEngine.Object.FindObjectOfType(typeof(PanelHHRBet)) as PanelHHRBet;
                    if (strayPanel != null) UnityEngine.Object.Destroy(strayPanel.gameObject);
                    SingletonBase<PanelManager>.Instance.LoadPanelAndActive("panel_hhr_bet", ancCenter);
                    yield return null;
            }


            // The scene is not enabled until the gamble sound data is ready, checked once per
            // frame.
            while (!GambleSound.isReady)
            {
                yield return null;
            }
            
            //Load design table
            _levelSettingTable = SingletonBase<DesignTableManager>.Instance.GetDesignTable<LevelSettingDesignTable>();

            PanelHHRBet _panelHHRBet = SingletonBase<PanelManager>.Instance.GetPanel<PanelHHRBet>("panel_hhr_bet");
            if (_panelHHRBet)
            {
                _panelHHRBet.Event.AddListener(PanelHHRBetEventType.CLICK_RETURN_LOBBY_BUTTON, ReturnLobbyScene);
            }
            // Set in the same step as the listener with no yield between, so it is ready before
            // any click is handled.
            _gambleSound = SingletonBase<DataContainerManager>.Instance.GetDataContainer<GambleSound>();
            // Adds a 0.3-second pause after setup before the scene is enabled.
            yield return new WaitForSeconds(0.3f);

            SingletonBase<SceneManager>.Instance.EnableScene();

            SingletonBase<Player>.Instance.PlayerQuest.TryShowQuestBanner();

            
        }

        void ReturnLobbyScene(PanelHHRBetEvent e)
        {
            // Requests the lobby scene status from the server, then plays the normal button sound.
            SingletonBase<CommonSendAgent>.Instance.RequestAction(9, 0, SceneStatusDefine.SCENE_LOBBY);
            _gambleSound.ClickNomalButton();
        }

    }

}
