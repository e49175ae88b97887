/*
 * Builds effect controls from a prefab named by FxName. The callback form of Build creates a
 * handle holding the caller's callback, the current option flags and a new FxAsset aimed at the
 * prefab URI, then asks AssetsManager to load it. CbLoadFxAsset takes a reference on the loaded
 * data, instantiates it through BuildFromFxAsset, hides it when Hiding is set, and reports through
 * the handle. The handle drops the result if the scene changed meanwhile. The parameterless Build
 * wraps the same flow in a BuildFxRequest created with a timeout of 120.
 */
using UnityEngine;
using TitanUtil;
using Game.Core.Asset;
using Game.Core.Common;
using Game.Core.Util;
using Game.Core.Async;

namespace Game.Core.Fx
{
	public sealed class FxBuilder
	{
		public delegate void CbBuildFx(FxCtrl fxCtrl, FxException fxException, params object[] args);
		
		FxBuilderOption _optionFlags;
		
		public FxBuilder(string fxName)
		{
			_optionFlags = FxBuilderOption.None;
			FxName = fxName;
		}
		
		public string FxName {
			get;
			private set;
		}
		
		/// <summary>
		/// The FxAsset must already be loaded. The new FxCtrl takes the asset at Initiate and
		/// releases its reference when destroyed. If Initiate throws, the instance is destroyed and
		/// CTRL_INITIATE_FAILED is raised, but the asset stays loaded for the caller to unload.
		/// </summary>
		public static FxCtrl BuildFromFxAsset(FxAsset fxAsset)
		{
			AssetData fxData = fxAsset.GetFxLoaded();
			
			GameObject instance = Object.Instantiate(fxData.Asset) as GameObject;
			FxCtrl fxCtrl = null;
			try{
				fxCtrl = instance.AddComponent<FxCtrl>();
				fxCtrl.Initiate(new object[]{fxAsset});
			}catch(System.Exception e){
				Object.Destroy(instance);
				throw new FxException(FxExceptionNo.CTRL_INITIATE_FAILED, new object[]{instance, e.ToString()});
			}
			
			return fxCtrl;
		}

		public void Build(CbBuildFx cb, params object[] args)
		{
			FxBuildHandle fxBuildHandle = new FxBuildHandle(cb, args);
			// Options are copied when the build starts, so changing them later does not affect a
			// load already in flight.
			fxBuildHandle.OptionFlags = _optionFlags;
			fxBuildHandle.FxAsset = new FxAsset(FxName);
			fxBuildHandle.FxAsset.SetFxToLoad(ToFxUri(FxName));
			
			LoadFxAsset(fxBuildHandle);
		}
		
		public BuildFxRequest Build()
		{
			BuildFxRequest buildFxRequest = SingletonBase<AsyncOpManager>.Instance.CreateManagedAsyncOp<BuildFxRequest>(120f);
			// The build only starts when the manager created the operation without error;
			// otherwise the request is returned already failed.
			if(buildFxRequest.Error == null){
				buildFxRequest.Execute(new object[]{this});
			}
			
			return buildFxRequest;
		}
		
		public bool HasBuilderOption(FxBuilderOption option)
		{
			return BitwiseFlagHelper.HasFlag((int)_optionFlags, (int)option);
		}
		
		public void SetBuilderOption(FxBuilderOption option)
		{
			_optionFlags = (FxBuilderOption)BitwiseFlagHelper.SetFlag((int)_optionFlags, (int)option);
		}
		
		public void UnsetBuilderOption(FxBuilderOption option)
		{
			_optionFlags = (FxBuilderOption)BitwiseFlagHelper.UnsetFlag((int)_optionFlags, (int)option);
		}
		
		static AssetUri ToFxUri(string fxName)
		{
			// The format only inserts FxPathDefine.Root, so the folder is the root itself and
			// fxName selects the prefab inside it.
			string fxUriFormat = "{0}";
			string textureUri = string.Format(fxUriFormat, FxPathDefine.Root);
			return new AssetUri(textureUri, fxName, TypeControl.Prefab);
		}
		
		void LoadFxAsset(FxBuildHandle handle)
		{			
			SingletonBase<AssetsManager>.Instance.GetObject(handle.FxAsset.GetFxToLoad(), CbLoadFxAsset, new object[]{handle});
		}

		void CbLoadFxAsset(AssetData assetData, AssetException assetException, params object[] args)
		{
			FxBuildHandle fxBuildHandle = (FxBuildHandle)args[0];
			
			// No reference has been taken yet on this path, so the error goes straight to the
			// callback without any unload.
			if(assetException != null){
				fxBuildHandle.Callback(null, new FxException(FxExceptionNo.INTERNAL_ASSET_ERROR, new object[]{assetException.Message}));
				return;
			}
			
			fxBuildHandle.FxAsset.SetFxLoaded(assetData);
			
			FxCtrl fxCtrl = null;
			FxException fxException = null;
			try{
				fxCtrl = BuildFromFxAsset(fxBuildHandle.FxAsset);
				if(BitwiseFlagHelper.HasFlag((int)fxBuildHandle.OptionFlags, (int)FxBuilderOption.Hiding)){
					fxCtrl.gameObject.SetActive(false);
				}
			}catch(FxException e){
				fxException = e;
			}catch(System.Exception e){
				fxException = new FxException(FxExceptionNo.INTERNAL_UNHANDLED_ERROR, new object[]{e.ToString()});
			}finally{
				// Any failure after SetFxLoaded gives back the reference taken there. On success
				// that reference now belongs to the new FxCtrl.
				if(fxException != null){
					fxBuildHandle.FxAsset.Unload();
				}
			}
			
			fxBuildHandle.Callback(fxCtrl, fxException);
		}
		
		/// <summary>
		/// Carries one build's callback, options and asset through the asynchronous load, and
		/// records which scene was loaded when the build began.
		/// </summary>
		sealed class FxBuildHandle
		{
			System.Guid _loadedSceneUid;
			string _loadedSceneName;
			
			CbBuildFx _cb;
			object[] _cbArgs;
			
			public FxBuildHandle(CbBuildFx cb, object[] cbArgs)
			{
				_loadedSceneUid = GameRuntime.LoadedSceneUid;
				_loadedSceneName = GameRuntime.LoadedSceneName;
				
				_cb = cb;
				_cbArgs = cbArgs;
				
				OptionFlags = FxBuilderOption.None;
				FxAsset = null;
			}
			
			public FxBuilderOption OptionFlags {
				get;
				set;
			}
			
			public FxAsset FxAsset {
				get;
				set;
			}
			
			public void Callback(FxCtrl fxCtrl, FxException fxException)
			{
				// A scene change during the load destroys the built control, and the caller's
				// callback is never invoked, neither with a result nor with an error.
				if(_loadedSceneUid != GameRuntime.LoadedSceneUid){
					if(fxCtrl != null){
						fxCtrl.Destroy();
					}
					
					Log.Warn("Ignore user callback since the scene has been changed from '{0}' to '{1}'", _loadedSceneName, GameRuntime.LoadedSceneName);
					return;
				}
				
				if(_cb != null){
					try{
						_cb(fxCtrl, fxException, _cbArgs);
					}catch(System.Exception e){
						// If the user callback throws, the control it received is destroyed and
						// the exception is only logged, never rethrown.
						if(fxCtrl != null){
							fxCtrl.Destroy();
						}
						
						Log.Error("Failed to invoke user callback: {0}", e.ToString());
					}
				}
		   }
		}
	}
}
