/*
 * Test component that registers empty background and foreground pause handlers under the key test,
 * then runs the matching handler set whenever the app pauses or resumes.
 */
using UnityEngine;
using Game.Core.Pause;

namespace Game.Test
{
	public sealed class PauseTest: MonoBehaviour
	{
		PauseManager _pauseMgr = null;
		
		void Awake()
		{
			_pauseMgr = new PauseManager();
		}
		
		void Start()
		{
			_pauseMgr.AddBackgroundPauseHandler("test",	delegate()
			                                   {
				return;
			}, false);
			_pauseMgr.AddForegroundPauseHandler("test", delegate()
			                                   {
				return;
			},false);
		}
		
		void OnApplicationPause(bool pause)
		{
			if(pause)
			{
				_pauseMgr.HandledAllBackendHandler();
			}
			else
			{
				_pauseMgr.HandledAllForegroundHandler();
			}	
		}
	}
}
