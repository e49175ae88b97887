/*
 * Loads a racecourse prefab through the shared asset manager and instantiates it once the load
 * finishes. LoadRacecourse builds the asset URI and a RaceCourseAsset holder, then hands both to
 * GetObject. The holder comes back as the first callback argument. CbLoadRacecourseToBuild stores
 * the loaded data in it, which takes a reference, before BuildFromLoadedAsset places a named copy
 * at the origin.
 */
using UnityEngine;

namespace Game.Ingame
{
    using Core.Asset;
    using Core.Common;
    using Core.Gui.Panel;
	
	
	public class InGameManager
	{
		// Constructor
		public InGameManager()
		{
			
		}
		
		// Public methods
		public void LoadRacecourse(string racecourseName)
		{
			RaceCourseAsset racecourseAsset = new RaceCourseAsset(racecourseName);			
			string path = string.Empty;
			// With LoadFromAbd set, the path is the shared folder alone; otherwise the course name
			// is appended, e.g. "scene_c01" gives "art/scene/scene_c01".
			if(GameRuntime.LoadFromAbd)
			{
				path = InGameDefine.RacecoursePath;	
			}
			else
			{
				path = string.Format("{0}/{1}", InGameDefine.RacecoursePath, racecourseName);
			}

			AssetUri racecourseUri = new AssetUri(path, 
			                                     racecourseName, 
			                                     TypeControl.Prefab);			
			racecourseAsset.SetRacecourseToLoad(racecourseUri);					
			SingletonBase<AssetsManager>.Instance.GetObject(racecourseUri, CbLoadRacecourseToBuild, racecourseAsset);		
		}
		
		// Private methods
		void CbLoadRacecourseToBuild(AssetData assetData, 
		                             AssetException assetException, 
		                             params object[] args)
		{
			// A load error only logs a warning; nothing is built and no reference is taken.
			if(assetException != null)
			{
				Debug.LogWarning(string.Format("{0}", assetException.Message));
				return;
			}
					
			RaceCourseAsset racecourseAsset = args[0] as RaceCourseAsset;
			if(assetData == null)
			{			
				Debug.Log("load racecourse " + racecourseAsset.RacecourseName + "fail.");
				return;
			}
							
			racecourseAsset.SetRacecourseLoaded(assetData);			
			BuildFromLoadedAsset(racecourseAsset);
		}
		
		bool BuildFromLoadedAsset(RaceCourseAsset racecourseAsset)
		{
			if(racecourseAsset.GetRacecourseLoaded() == null)
			{				
				return false;
			}
				
			GameObject racecourse = (Object.Instantiate(racecourseAsset.GetRacecourseLoaded().Asset) as GameObject);
			racecourse.name = racecourseAsset.RacecourseName;
			racecourse.transform.position = Vector3.zero;
			racecourse.transform.localScale = Vector3.one;				
			return true;
		}
	}
}
