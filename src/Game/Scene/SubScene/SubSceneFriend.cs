/*
 * Opens the "panel_friend" panel under Anchor behind the loading spinner, asking the player's
 * friend data for its roster on every enable. On disable it hides the panel if it exists.
 */
using UnityEngine;

using System.Collections;

using Game.Common;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Core.Common;
using Game.Play;

namespace Game.Scene.SubScene
{
	public class SubSceneFriend : SceneBase
	{
        public Transform Anchor;
		
		protected override void OnSceneAwake()
		{
			SceneName = "friend";
		}
		
		protected override void OnSceneStart()
		{
		}

		protected override void OnSceneUpdate()
		{
		}
		
		protected override void OnSceneEnabled()
		{
		    // The roster request is made on each enable, before and independently of the panel
		    // load.
		    Player.Instance.PlayerFriend.GetFriendRoster();
			StartCoroutine(TryOpenPanel());
		}
		
		protected override void OnSceneDisabled()
		{
            if (SingletonBase<PanelManager>.Instance.PanelIsExist("panel_friend"))
            {
                PanelManager.Instance.SetPanelActive("panel_friend", false);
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

        IEnumerator TryOpenPanel()
        {
            SceneManager.Instance.ShowHorseLoading(LoadingType.normal, true);
            // LoadPanelAndActive is called every frame until the panel exists, then the spinner is
            // hidden and the panel is shown.
            while (!PanelManager.Instance.PanelIsExist("panel_friend"))
            {
                PanelManager.Instance.LoadPanelAndActive("panel_friend", Anchor);
                yield return null;
            }

            SceneManager.Instance.ShowHorseLoading(LoadingType.normal, false);
            PanelManager.Instance.SetPanelActive("panel_friend", true);
        }
       
	}
}
