/*
 * Holds one racecourse's asset URI and its loaded data, and keeps the asset manager's reference
 * count in step with the data it holds. Setting loaded data takes a reference, and unloading or
 * replacing it gives that reference back.
 */
namespace Game.Ingame
{
    using Core.Asset;
    using Core.Common;
	
	public sealed class RaceCourseAsset
	{
		// Constructor
		public RaceCourseAsset(string racecourseName)
		{
			this.RacecourseName = racecourseName;
			_racecourseToLoad = null;
			_racecourseLoaded = null;
		}
		
		// Properties
		public string RacecourseName
		{
			get;
			private set;
		}
	
		// Public methods
		public void SetRacecourseToLoad(AssetUri racecourseUri)
		{
			_racecourseToLoad = racecourseUri;
		}
		
		public void SetRacecourseLoaded(AssetData racecourseData)
		{
			// Any previous data is released first, so setting the same data again leaves the count
			// unchanged: one decrease, then one increase.
			if(IsRacecourseLoaded() == true)
			{
				UnloadRacecourse();
			}
			
			SingletonBase<AssetsManager>.Instance.IncreaseAssetRefCount(racecourseData);
			_racecourseLoaded = racecourseData;
		}
		
		public AssetUri GetRacecourseToLoad()
		{
			return _racecourseToLoad;
		}
		
		public AssetData GetRacecourseLoaded()
		{
			return _racecourseLoaded;
		}
		
		public bool IsRacecourseLoaded()
		{
			return _racecourseLoaded != null;
		}
		
		public void UnloadRacecourse()
		{
			if(IsRacecourseLoaded() == false)
			{
				return;
			}
			
			SingletonBase<AssetsManager>.Instance.DecreaseAssetRefCount(_racecourseLoaded);
			_racecourseLoaded = null;
		}
		
		/// <summary>
		/// The copy takes its own reference through SetRacecourseLoaded, so the original and the
		/// copy must each be unloaded to return both references.
		/// </summary>
		public RaceCourseAsset Clone()
		{ 
			RaceCourseAsset cloneAsset = new RaceCourseAsset(RacecourseName);
			AssetUri uri = GetRacecourseToLoad();
			if(uri != null)
			{
				cloneAsset.SetRacecourseToLoad(uri);
			}
			AssetData data = GetRacecourseLoaded();
			if(data != null)
			{
				cloneAsset.SetRacecourseLoaded(data);
			}
			return cloneAsset;
		}
		
		// Private fields
		private AssetUri _racecourseToLoad;
		private AssetData _racecourseLoaded;
	}
}
