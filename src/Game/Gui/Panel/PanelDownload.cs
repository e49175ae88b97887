/*
 * Loading screen. Once SetScene hands it a scene, each frame copies the scene's progress into the
 * slider; until then the bar stays at zero.
 */
using System;
using UnityEngine;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Core.Extension;

namespace Game.Gui.Panel
{
    public class PanelDownload : PanelBase
    {
        [SerializeField]
        private UISlider bar;
        [SerializeField]
        private UISprite horse;
        [SerializeField]
        private UILabel detail;
        [SerializeField]
        private UISprite _bg;

        private SceneBase scene;
        /// <summary>
        /// True once SetScene has been given a non-null scene; OnPanelAwake resets it.
        /// </summary>
        public bool isReady
        {
            get{ return scene != null; }
        }

        public String Detail { get; set; }

        protected override void OnPanelAwake() 
        {
            scene = null;
        }

        protected override void OnPanelStart() { }

        protected override void OnPanelUpdate() 
        {
            if (isReady)
            {
                // Progress is read every frame, so the slider follows the scene without any
                // callback.
                bar.value = scene.Progress;
                detail.text = string.Empty;
            }
            else
            {
                bar.value = 0;
            }

            // Each frame, the background and horse sprite animations are fetched with
            // GetAddComponent, and their sprite lists are rebuilt while they report one frame or
            // fewer.
            if(((GameObject)_bg.gameObject).GetAddComponent<UISpriteAnimation>().frames<=1)
                    ((GameObject)_bg.gameObject).GetAddComponent<UISpriteAnimation>().RebuildSpriteList();
            if(((GameObject)horse.gameObject).GetAddComponent<UISpriteAnimation>().frames<=1)
                    ((GameObject)horse.gameObject).GetAddComponent<UISpriteAnimation>().RebuildSpriteList();
        }

        protected override void OnPanelEnable() { }

        protected override void OnPanelDisable() { }

        protected override void OnPanelDestroy() { }

        public void SetScene(SceneBase _scene)
        {
            scene = _scene;
            horse.gameObject.GetAddComponent<UISpriteAnimation>().framesPerSecond = 12;
            // The horse animates at 12 frames per second; 0.25 for the background means one frame
            // every four seconds.
            _bg.gameObject.GetAddComponent<UISpriteAnimation>().framesPerSecond = 0.25f;
        }

    }
}
