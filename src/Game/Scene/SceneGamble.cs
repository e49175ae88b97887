/*
 * Runs the betting scene: the scene is disabled on awake and re-enabled only after a coroutine has
 * loaded the bet panel, in develop builds also the panel_gm_ctrl panel, and waited for the gamble
 * sound data. That coroutine starts each time the scene is enabled. It also hooks the bet panel's
 * return-to-lobby click to a server request followed by a button sound. Escape backs out of the
 * open sub-scene or opens the leave sub-scene, and disabling the scene hides the panels it loaded.
 */
using UnityEngine;
using System.Collections;
using System;
using Game.Conf;
using Game.Core.Common;
using Game.Core.Conf;
using Game.Core.Scene;
using Game.Core.Data;
using Game.Core.Design;
using Game.Core.Gui.Panel;
using TitanUtil;
using Game.Design.Table;
using Game.Gui.Panel;
using Game.Ingame;
using Game.Play;
using Game.Gamble;
using Game.Net;
using Game.Net.NetReceiver;

namespace Game.Scene
{
    public class SceneGamble : SceneBase
    {
        public LevelSettingDesignTable _levelSettingTable;

        private Transform transUI;
        private Transform transCamera;

        [SerializeField]
        private Transform ancCenter;

        /// <summary>
        /// Stays null until the end of WaitLoadPanel, and ReturnLobbyScene relies on it being set
        /// by then.
        /// </summary>
        private GambleSound _gambleSound;

        public SceneGamble()
        {
            
        }

        #region child api override
        protected override void OnSceneAwake()
        {
            // The scene stays disabled from here until WaitLoadPanel finishes, so it does not
            // become active while its panels are still missing.
            SingletonBase<SceneManager>.Instance.DisableScene();
            netReceiver = new NetReceiverGamble();
            SceneName = "gamble";
        }

        protected override void OnSceneStart()
        {

        }

        protected override void OnSceneUpdate()
        {
            // Escape backs out one level at a time: an open sub-scene is closed first, and only
            // with none open does it switch to the leave sub-scene.
            if ( Input.GetKeyDown ( KeyCode.Escape ) )
            {
                if ( curSubScene != null )
                {
                    CloseSubScene ( curSubScene );
                }
                else
                {
                    Switch2SubScene ( "leave" );
                }
            }
		}

        protected override void OnSceneEnabled()
        {

            // Each enable starts a new loading pass, which ends by enabling the scene again.
            StartCoroutine(WaitLoadPanel());

        }

        protected override void OnSceneDisabled()
        {
            // Each panel is hidden only if it exists, so panel_gm_ctrl, which is loaded only in
            // develop mode, is skipped elsewhere.
            if (SingletonBase<PanelManager>.Instance.PanelIsExist("panel_bet"))
            {
                SingletonBase<PanelManager>.Instance.SetPanelActive("panel_bet", false);
            }
            if (SingletonBase<PanelManager>.Instance.PanelIsExist("panel_gm_ctrl"))
            {
                SingletonBase<PanelManager>.Instance.SetPanelActive("panel_gm_ctrl", false);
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
            // The player's gameType is used as the index that picks which racecourse object to
            // load.
            inGameManager.LoadRacecourse(InGameDefine.RACEING_SCENE_3DOBJ[SingletonBase<Player>.Instance.PlayerInfo.gameType]);
        }

        protected override void OnSceneSwitched()
        {
            
        }

        protected override void OnSubSceneIsDone(string subSceneName)
        {
            // Marks a finished sub-scene as fully loaded by setting its progress to 1.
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
            // Retries until the manager reports the panel. Before each load attempt, any
            // PanelBetUICtrl already in the scene but not registered is destroyed so that two
            // copies never coexist, and attempts are spaced 0.2 seconds apart.
            while (!SingletonBase<PanelManager>.Instance.PanelIsExist("panel_bet"))
            {
                var strayPanel = UnityEngine.Object.FindObjectOfType(typeof(PanelBetUICtrl)) as PanelBetUICtrl;
                if (strayPanel != null) UnityEngine.Object.Destroy(strayPanel.gameObject);
                SingletonBase<PanelManager>.Instance.LoadPanelAndActive("panel_bet", ancCenter);
                yield return new WaitForSeconds(0.2f);
            }

            // The panel_gm_ctrl panel is loaded only when the config patch is in develop mode.
            if (SingletonBase<ConfigManager>.Instance.GetConfigPatchInstance().ApkDevMode == APK_DEV_MODE.Develop)
            {
                while (!SingletonBase<PanelManager>.Instance.PanelIsExist("panel_gm_ctrl"))
                {
                    var strayPanel = UnityEngine.Object.FindObjectOfType(typeof(PanelChangeOdds)) as PanelChangeOdds;
                    if (strayPanel != null) UnityEngine.Object.Destroy(strayPanel.gameObject);
                    SingletonBase<PanelManager>.Instance.LoadPanelAndActive("panel_gm_ctrl", ancCenter);
                    yield return new WaitForSeconds(0.2f);
                }
            }
             
            // The scene is not enabled until the gamble sound data reports ready.
            while(!GambleSound.isReady)
            {
                yield return new WaitForSeconds(0.2f);
            }
            
            //Load design table
            _levelSettingTable = SingletonBase<DesignTableManager>.Instance.GetDesignTable<LevelSettingDesignTable>();

            PanelBetUICtrl _panelBet = SingletonBase<PanelManager>.Instance.GetPanel<PanelBetUICtrl>("panel_bet");
            // The listener is added only if the bet panel object could be fetched.
            if ( _panelBet )
            {
                _panelBet.Event.AddListener( PanelBetEventType.CLICK_RETURN_LOBBY_BUTTON, ReturnLobbyScene );
            }

            // No yield separates this from adding the listener, so _gambleSound is already set
            // before any return-to-lobby click can be handled.
            _gambleSound = SingletonBase<DataContainerManager>.Instance.GetDataContainer<GambleSound>();

            SingletonBase<SceneManager>.Instance.EnableScene();

            SingletonBase<Player>.Instance.PlayerQuest.TryShowQuestBanner();
        }

        void ReturnLobbyScene(PanelBetEvent e)
        {
            // Asks the server for the lobby scene status; the numeric arguments are passed through
            // unchanged.
            SingletonBase<CommonSendAgent>.Instance.RequestAction(9,0,SceneStatusDefine.SCENE_LOBBY);
            _gambleSound.ClickNomalButton();
        }

    }

}
