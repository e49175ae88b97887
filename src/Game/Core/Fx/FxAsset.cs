/*
 * Holds one effect's prefab URI and its loaded AssetData, and keeps exactly one AssetsManager
 * reference on that data while it is held. SetFxLoaded releases any previous data before taking a
 * new reference. Unload releases the reference. Clone takes its own reference, so each copy must
 * be unloaded separately.
 */
using Game.Core.Asset;
using Game.Core.Common;

namespace Game.Core.Fx
{
	public sealed class FxAsset
	{
		private AssetUri _fxToLoad;
		private AssetData _fxLoaded;
		
		public FxAsset(string fxName)
		{
			FxName = fxName;
			_fxToLoad = null;
			_fxLoaded = null;
		}
		
		public string FxName {
			get;
			private set;
		}
		
		public void SetFxToLoad(AssetUri fxUri)
		{
			_fxToLoad = fxUri;
		}
		
		public void SetFxLoaded(AssetData fxData)
		{
			if(IsFxLoaded()){
				UnloadFx();
			}
			
			SingletonBase<AssetsManager>.Instance.IncreaseAssetRefCount(fxData);
			_fxLoaded = fxData;
		}
		
		public AssetUri GetFxToLoad()
		{
			return _fxToLoad;
		}
		
		public AssetData GetFxLoaded()
		{
			return _fxLoaded;
		}
		
		public bool IsLoaded()
		{
			if(!IsFxLoaded()){
				return false;
			}
						
			return true;
		}
		
		public void Unload()
		{
			UnloadFx();
		}
		
		public FxAsset Clone()
		{
			FxAsset fxAsset = new FxAsset(FxName);
			if(_fxToLoad != null){
				fxAsset.SetFxToLoad(_fxToLoad);
			}
			if(_fxLoaded != null){
				fxAsset.SetFxLoaded(_fxLoaded);
			}
			
			return fxAsset;
		}
		
		bool IsFxLoaded()
		{
			return (_fxLoaded != null);
		}
		
		void UnloadFx()
		{
			// Calling this when nothing is loaded does nothing, so a second Unload never
			// decrements the count again.
			if(!IsFxLoaded()){
				return;
			}
			
			SingletonBase<AssetsManager>.Instance.DecreaseAssetRefCount(_fxLoaded);
			_fxLoaded = null;
		}
	}
}
