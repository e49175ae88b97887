/*
 * Drives the racing scene: on start it loads the race course for the player's game type, waits
 * until a SceneRenderSettingConfig object can be found and applies its render settings and light
 * map, then loads the racing panel under the broadcast root. Once the panel exists it is
 * activated, the scene is enabled and the start shot sound plays 1.4 seconds later. Disabling the
 * scene resets the time scale to 1 and hides the racing panel.
 */
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Core.Common;
using UnityEngine;
using System.Collections;
using Game.Core.Conf;
using Game.Play;
using System.Collections.Generic;
using Game.Core.Data;
using Game.Gui.Panel;
using Game.Ingame;
using Game.Gamble;
using Game.Common;
using Game.Net;
using Game.Conf;
using Game.Core.TcpNet;
using Game.Net.NetReceiver;

namespace Game.Scene
{
    public class SceneRacing : SceneBase
    {
        public Transform _anchorBroadcastRoot;
        private SceneRenderSettingConfig _sceneRenderSettingConfig;
        RacingSoundBase _racingSound;
        Ingame.InGameManager _raceCourseManager;

        public SceneRacing():base() { }

        protected override void OnSceneAwake()
        {
            SceneName = "racing";
            netReceiver = new NetReceiverRacing();
            // The broadcast root is looked up by child name on awake, replacing any value set on
            // the public field.
            _anchorBroadcastRoot = transform.FindChild("Broadcast Root");
            _racingSound = SingletonBase<DataContainerManager>.Instance.GetRacingSound();
            // May still be null here; DoShowPanelRacing keeps searching each frame until one is
            // found.
            _sceneRenderSettingConfig = GameObject.FindObjectOfType<SceneRenderSettingConfig>();
           
        }

        protected override void OnSceneStart()
        {
            StartCoroutine(DoShowPanelRacing());
        }

        protected override void OnSceneUpdate()
        {

        }

        protected override void OnSceneEnabled()
        {

        }

        protected override void OnSceneDisabled()
        {
            // Time.timeScale is global in Unity, so it is set back to 1 when this scene is left.
            Time.timeScale = 1.0f;

            if (PanelManager.Instance.PanelIsExist("panel_racing"))
            {
                PanelManager.Instance.SetPanelActive("panel_racing", false);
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

        /// <summary>
        /// 切到結算Scene
        /// </summary>
        public void SwitchToSubSceneSettle()
        {
            SwitchSubScene("settle",false);
        }

        /// <summary>
        /// 起跑鎗聲延遲撥放
        /// </summary>
        /// <returns></returns>
        IEnumerator PlayerShotStarMusic()
        {
            yield return new WaitForSeconds(1.4f);
            if (_racingSound != null)
            {
                _racingSound.PlayStartShotMusic();
            }
        }

        /// <summary>
        /// 顯示比賽用的窗口之流程
        /// </summary>
        /// <returns></returns>
        IEnumerator DoShowPanelRacing()
        {
            //先載入賽道
            RaceCourseManager.LoadRacecourse(InGameDefine.RACEING_SCENE_3DOBJ[SingletonBase<Player>.Instance.PlayerInfo.gameType]);

            // Course loading is not awaited; the loop polls each frame for the render setting
            // object before lighting is applied.
            while (_sceneRenderSettingConfig == null)
            {
                _sceneRenderSettingConfig = GameObject.FindObjectOfType<SceneRenderSettingConfig>();
                yield return null;
            }

            SceneManager.Instance.SetRanderSettingAndLightMap(_sceneRenderSettingConfig);

            // Measures how long the panel takes to appear and logs it in seconds.
            float _loadtime = Time.time;
            PanelManager.Instance.LoadPanelAndActive("panel_racing", _anchorBroadcastRoot);
 
            while (!PanelManager.Instance.PanelIsExist("panel_racing"))
            {
                yield return null;
            }
            _loadtime = Time.time - _loadtime;
            UnityEngine.Debug.Log("load panel time = " + _loadtime);
            PanelManager.Instance.SetPanelActive("panel_racing", true);

            SceneManager.Instance.EnableScene();
            // The start shot is scheduled only after the scene is enabled.
            StartCoroutine(PlayerShotStarMusic());
        }

        public InGameManager RaceCourseManager
        {
            get
            {
                // Created on first access, which is the course load in DoShowPanelRacing.
                if(_raceCourseManager == null)
                {
                    _raceCourseManager = new InGameManager();
                }

                return _raceCourseManager;
            }
        }
    }
}
