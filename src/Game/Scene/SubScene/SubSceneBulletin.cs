/*
 * Opens the "panel_bulletin" panel under the serialized anchor, keeping the loading spinner up
 * until the panel exists. Closing it on disable also sets the player's ShouldShowBulletin setting
 * to false.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using Game.Core;
using Game.Common;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Core.Web;
using Game.Core.Common;
using Game.Play;


namespace Game.Scene.SubScene
{
	public class SubSceneBulletin : Game.Core.Scene.SceneBase
	{
        [SerializeField]
        private Transform	anchor;

		protected override void OnSceneAwake()
		{
			SceneName = "bulletin";
		}
		
		protected override void OnSceneStart()
		{
		}

		protected override void OnSceneUpdate()
		{
		}
		
		protected override void OnSceneEnabled()
		{
            StartCoroutine(TryOpenBulletin());
		}
		
		protected override void OnSceneDisabled()
		{
            if (SingletonBase<PanelManager>.Instance.PanelIsExist("panel_bulletin"))
            {
                PanelManager.Instance.SetPanelActive("panel_bulletin", false);
                // This is set only when the panel existed, so a disable before the panel was
                // created leaves the setting unchanged.
                Player.Instance.PlayerSetting.ShouldShowBulletin = false;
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

        IEnumerator TryOpenBulletin()
        {
            SceneManager.Instance.ShowHorseLoading(LoadingType.normal, true);
            // LoadPanelAndActive is repeated once per frame until PanelIsExist reports the panel,
            // and only then is the spinner hidden.
            while (!PanelManager.Instance.PanelIsExist("panel_bulletin"))
            {

                PanelManager.Instance.LoadPanelAndActive("panel_bulletin",anchor);
                yield return null;
            }

            SceneManager.Instance.ShowHorseLoading(LoadingType.normal, false);
            //如果剛剛讀完
            PanelManager.Instance.SetPanelActive("panel_bulletin", true);
        }
	}
}
