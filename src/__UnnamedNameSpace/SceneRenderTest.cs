/*
 * Applies the fog and lightmap settings from a render config on the same object through the scene
 * manager singleton when this object wakes.
 */
using Game.Core.Scene;
using UnityEngine;
using Game.Core.Extension;
using Game.Core.Common;

namespace __UnnamedNameSpace
{

    public class SceneRenderTest : MonoBehaviour
    {

        private SceneRenderSettingConfig _sceneRenderConfig;

        private void Awake()
        {
            _sceneRenderConfig = gameObject.GetAddComponent<SceneRenderSettingConfig>();
            if(_sceneRenderConfig!=null)
            {
        		// If the texture array is empty, only the fog changes and the current lightmaps
        		// stay.
        		SingletonBase<SceneManager>.Instance.SetRanderSettingAndLightMap(_sceneRenderConfig);
            }
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

    }
}
