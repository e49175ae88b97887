/*
 * Base MonoBehaviour for panels. It maps Unity's lifecycle messages onto abstract OnPanel* hooks
 * and plays optional enable and disable sounds. It also keeps PanelManager's top-panel tracking in
 * step with activation and destruction. SetParent records a scene or a parent panel, and SetActive
 * routes visibility changes through the manager. In Release APK mode, Start also launches a
 * delayed scan that logs child UISprites whose atlas sprite is missing.
 */
using UnityEngine;
using System.Collections;
using Game.Core.Extension;
using Game.Core.Audio;
using Game.Core.Common;
using Game.Core.Asset;
using Game.Core.Conf;
using Game.Core.Scene;
using System;
using Game.Gui.Component;
#region hud & damage
using Debug = UnityEngine.Debug;
using UILabelString = Game.Gui.Component.UILabelString;
#endregion //主機遊戲 hud & damage 部分

#region ludo panel
#endregion //ludo pabel

#region 飛機
#endregion //飛機

using System.Linq;

#region bingo.socket
using System.Collections.Generic;
using Component = UnityEngine.Component;
#endregion //bingo.socket

namespace Game.Core.Gui.Panel
{
    public abstract class PanelBase : MonoBehaviour
    {
        /// <summary>
        /// Shared by every panel. It is looked up lazily, and only in Production runtime mode, so
        /// in other modes SetActive skips the manager calls.
        /// </summary>
        private static PanelManager _panelManager = null;

        [SerializeField]
        private AudioClip _enableAudioClip = null;
        [SerializeField]
        private AudioClip _disableAudioClip = null;

        protected abstract void OnPanelAwake();
        protected abstract void OnPanelStart();
        protected abstract void OnPanelEnable();
        protected abstract void OnPanelDisable();
        protected abstract void OnPanelUpdate();
        protected abstract void OnPanelDestroy();

        protected PanelBase()
        {

        }
        public bool IsActive
        {
            get { return gameObject.activeInHierarchy; }
        }

        protected SceneBase SceneParent
        {
            get;
            private set;
        }

        protected PanelBase PanelParent
        {
            get;
            private set;
        }

        /// <summary>
        /// Only one of SceneParent or PanelParent is set per call. SceneBase is tested first, and
        /// OnParentSetted runs only after a match. Any other type is only logged.
        /// </summary>
        public virtual void SetParent(MonoBehaviour parent)
        {
            var stateSetParent = false;

            //  check scene base
            {
                var sceneParent = parent as SceneBase;
                if (sceneParent != null)
                {
                    SceneParent = sceneParent;
                    stateSetParent = true;
                }

            }
            if (stateSetParent)
            {
                OnParentSetted();
                return;
            }

            //  check panel
            {
                var panelParent = parent as PanelBase;
                if (panelParent != null)
                {
                    PanelParent = panelParent;
                    stateSetParent = true;
                }

            }
            if (stateSetParent)
            {
                OnParentSetted();
                return;
            }

            TitanUtil.Log.Warn("This parent type({0}) is not SceneBase and not PanelBase.", parent.GetType());
        }

        /// <summary>
        /// The manager is told about a change only when the requested state differs from
        /// activeInHierarchy. OnSetActive is called on every call, even when nothing changed.
        /// </summary>
        public void SetActive(bool active)
        {
            if (active != gameObject.activeInHierarchy)
            {
                if (GameRuntime.Mode == GameRuntimeMode.Production && _panelManager == null)
                {
                    _panelManager = FindObjectOfType<PanelManager>();
                }

                if (_panelManager != null)
                {
                    if (!active)
                    {
                        _panelManager.RemoveTopPanelWhenInactive(this);
                    }
                    else
                    {
                        _panelManager.AddTopPanelWhenActive(this);
                    }
                }

                gameObject.SetActive(active);
            }

            OnSetActive(active);
        }

        protected virtual void OnParentSetted()
        {

        }

        protected virtual void OnSetActive(bool active)
        {

        }

        /// <summary>
        /// Touching GameRuntime before OnPanelAwake means the runtime singleton exists for subclass
        /// initialisation.
        /// </summary>
        private void Awake()
        {
            SingletonBase<GameRuntime>.Touch();

            OnPanelAwake();
        }

        void Start()
        {
            OnPanelStart();

            if (SingletonBase<ConfigManager>.Instance.GetConfigPatchInstance().ApkDevMode == Game.Conf.APK_DEV_MODE.Release)
            {
                StartCoroutine(CheckSpriteIsExist());
            }

        }
        void Update()
        {
            OnPanelUpdate();
        }


        private void OnEnable()
        {
            if (_enableAudioClip != null)
            {
                PlaySound(_enableAudioClip);
            }

            OnPanelEnable();
        }

        /// <summary>
        /// Skipped during shutdown, so no sound or hook runs while objects are being torn down.
        /// </summary>
        private void OnDisable()
        {
            if (GameRuntime.IsShuttingDown)
            {
                return;
            }

            if (_disableAudioClip != null)
            {
                PlaySound(_disableAudioClip);
            }

            OnPanelDisable();
        }

        private void OnDestroy()
        {

            if (GameRuntime.IsShuttingDown)
            {
                return;
            }

            // The panel is deregistered by its GameObject name, both from the top-panel list and
            // from the manager's panel registry, before the subclass hook runs.
            SingletonBase<PanelManager>.Instance.RemoveTopPanelWhenInactive(this);
            SingletonBase<PanelManager>.Instance.RemovePanel(name);

            OnPanelDestroy();
        }

        private void PlaySound(AudioClip audio)
        {
            // Sound effects play at the player's SFX volume on an AudioSource on the audio
            // listener. Nothing plays when there is no listener.
            float volumeSfx = ClientPrefs.VolumeSfx * 1;
            if (AudioCtrl.GetListener() != null)
            {
                var audioSource = AudioCtrl.GetListener().GetAddComponent<AudioSource>();
                audioSource.PlayOneShot(audio, volumeSfx);
            }
        }

        /// <summary>
        /// Waits two seconds before scanning, then warns for each child UISprite whose atlas sprite
        /// is missing, naming its ancestors.
        /// </summary>
        protected System.Collections.IEnumerator CheckSpriteIsExist()
        {
            yield return new WaitForSeconds(2f);
            UISprite[] _sprites = gameObject.GetComponentsInChildren<UISprite>();
            for (var i = 0; i < _sprites.Length; i++)
            {
                if (_sprites[i].GetAtlasSprite() == null)
                {
                    Transform[] _parents = _sprites[i].transform.GetComponentsInParent<Transform>();
                    string msg = "父物件 = ";
                    // Starts at 1 because GetComponentsInParent returns the sprite's own Transform
                    // first, so only ancestors enter the message.
                    for (var j = 1; j < _parents.Length; j++)
                    {
                        msg = msg + " " + _parents[j].name + " , ";
                    }

                    string[] _ignoreStrings = new string[] { "Sprite_Num", "Sprite_Bg_Europe", "Money_icon", "Sprite_Icon_Head", "Sprite_Bg_ScrollView" , "Sprite_Jp_Number_" };

                    bool showMsg = true;

                    // Matching is by substring, so a sprite named with a listed prefix followed by
                    // a suffix is also skipped.
                    foreach (string ignoreStr in _ignoreStrings)
                    {
                        if (_sprites[i].name.Contains(ignoreStr))
                        {
                            showMsg = false;
                        }
                    }

                    if (showMsg)
                    {
                        TitanUtil.Log.Warn("錯誤!!{0} 找不到圖片 , {1}", _sprites[i].name, msg);
                    }
                }
            }

        }
    }


}
