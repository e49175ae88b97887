/*
 * Registers a sub-scene named "download" whose lifecycle hooks all do nothing. The Anchor field is
 * exposed for the inspector, but nothing here reads it.
 */
using UnityEngine;

using Game.Common;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Core.Common;


namespace Game.Scene.SubScene
{
    public class SubSceneDownload : SceneBase
    {
        public Transform Anchor;
		
        protected override void OnSceneAwake()
        {
            SceneName = "download";
        }
		
        protected override void OnSceneStart()
        {
        }

        protected override void OnSceneUpdate()
        {
        }
		
        protected override void OnSceneEnabled()
        {
        }
		
        protected override void OnSceneDisabled()
        {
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
    }
}
