/*
 * Start scene with empty lifecycle hooks; its only action is Switch2GambleScene, which switches to
 * the gamble scene with the immediate flag set.
 */
using Game.Core.Async;
using Game.Core.Common;
using Game.Core.Conf;
using Game.Core.Data;
using Game.Core.Scene;
using UnityEngine;

namespace Game.Scene
{
    public sealed class SceneStart : SceneBase
    {
        public SceneStart()
        {

        }

        protected override void OnSceneAwake()
        {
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

        public void Switch2GambleScene()
        {
            // Local naming the second SwitchScene argument, which is true here.
            var inmediate = true;
            SceneManager.Instance.SwitchScene("gamble", inmediate);
        }

    }
}
