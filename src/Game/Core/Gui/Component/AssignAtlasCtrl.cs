/*
 * Loads an atlas prefab through AssetsManager and assigns it, with a sprite name, to a UISprite,
 * holding one reference on the loaded asset URI. SetAtlas stores the request in _curAssignData.
 * Before Awake it waits and Awake replays it; afterwards it starts the load at once. The load
 * callback applies the atlas only if it still matches the latest request, then takes a reference
 * and notifies the caller. RemoveAtlas and OnDestroy release that reference, while
 * EnforceDeleteAtlas forces release. PreloadAtlas loads without assigning anything.
 */
using UnityEngine;
using TitanUtil;

using Game.Core.Asset;
using Game.Core.Common;
namespace Game.Core.Gui.Component
{
    /// <summary>
    /// The pending request, kept until its result is applied or replayed from Awake.
    /// </summary>
    sealed class AssignAtlasData
    {
        public string path;
        public string atlasName;
        public string spriteName;
        public AssignAtlasCtrl.CompleteCallback cb;
        public object[] args;
    }
	public class AssignAtlasCtrl : MonoBehaviour
	{
		public delegate void CompleteCallback(bool success, params object[] args);
		
		[SerializeField] 
		private UISprite _uiSprite;
		private string _assetUri;
		private bool _loading;
		private bool _ready;
		private AssignAtlasData _curAssignData;
        /// <summary>
        /// When set, the atlas is assigned but the sprite name is left as it is.
        /// </summary>
        [SerializeField] 
        private bool _emptySprite;
		
		public UIAtlas Atlas {
			get{
				return (_uiSprite == null) ? null : _uiSprite.atlas;
			}
			set{
				// Before Awake has set _ready, assignments are silently ignored.
				if(!Ready){
					return;
				}
				
				if(_uiSprite == null){
					return;
				}
				
				if(_uiSprite.atlas != value){
					_uiSprite.atlas = value;
				}
			}
		}
		
		public string SpriteName {
			get{
				return (_uiSprite == null) ? string.Empty : _uiSprite.spriteName;
			}
			set{
				if(!Ready){
					return;
				}
				
				if(_uiSprite == null){
					return;
				}
				
				if(_uiSprite.spriteName != value){
					_uiSprite.spriteName = value;
				}
			}
		}
		
		public bool Ready {
			get {
				return _ready;
			}
		}
		
		/// <summary>
		/// Takes no reference and touches no sprite. The callback only reports whether data
		/// arrived.
		/// </summary>
		public static void PreloadAtlas(string path, string atlasName, string spriteName, CompleteCallback cb, params object[] args)
        {
            AssetUri assetUri = new AssetUri(path, atlasName, TypeControl.Prefab);
            SingletonBase<AssetsManager>.Instance.GetObject(assetUri, CbPreloadAtlasFinish, new object[] { spriteName, cb, args });
        }
		public void SetAtlas(string path, string atlasName, string spriteName, CompleteCallback cb, params object[] args)
		{
			// If the same atlas is already assigned, only the sprite name changes and the callback
			// is never invoked.
			if(Atlas != null && Atlas.name == atlasName){
				if(SpriteName != spriteName){
					SpriteName = spriteName;
				}
				return;
			}
			
			// Releases the current reference first. An older load still in flight no longer
			// matches the new request and is dropped on arrival.
			RemoveAtlas();
			
			_curAssignData = new AssignAtlasData();
			_curAssignData.path = path;
			_curAssignData.atlasName = atlasName;
			_curAssignData.spriteName = spriteName;
			_curAssignData.cb = cb;
			_curAssignData.args = args;
			
			// Before Awake the request is only stored, and Awake issues it.
			if(Ready){
				AssetUri assetUri = new AssetUri(path, atlasName, TypeControl.Prefab);
				SingletonBase<AssetsManager>.Instance.GetObject(assetUri, CbLoadAtlasFinish, new object[]{spriteName, cb, args});
				_loading = true;
			}
		}
		
		public void RemoveAtlas()
		{
			if(!Ready){
				return;
			}
			
			if(GameRuntime.IsShuttingDown){
				return;
			}
			
			Atlas = null;
			SpriteName = string.Empty;
			
			// _assetUri is empty whenever no reference is held, so a repeated call cannot
			// decrement twice.
			if(_assetUri != string.Empty){
				SingletonBase<AssetsManager>.Instance.DecreaseAssetRefCount(_assetUri);
			}
			_assetUri = string.Empty;
		}
		
		public void EnforceDeleteAtlas()
		{
			if(!Ready){
				return;
			}
			
			Atlas = null;
			SpriteName = string.Empty;
			
			if(_assetUri != string.Empty){
				SingletonBase<AssetsManager>.Instance.EnforceReleaseAsset(_assetUri);
			}
			_assetUri = string.Empty;
		}

        private static void CbPreloadAtlasFinish(AssetData assetData, AssetException exception, params object[] args)
        {
            if (assetData != null)
            {
                AssignAtlasCtrl.CompleteCallback cb = args[1] as AssignAtlasCtrl.CompleteCallback;
                object[] cbArgs = args[2] as object[];
                if (cb != null)
                {
                    cb(true, cbArgs);
                }
            }
            else
            {
                AssignAtlasCtrl.CompleteCallback cb = args[1] as AssignAtlasCtrl.CompleteCallback;
                object[] cbArgs = args[2] as object[];
                if (cb != null)
                {
                    cb(false, cbArgs);
                }
                Log.Warn("AssignAtlasToSprite : load error because exception :\n{0}", exception.Message);
            }
        }
		
		void Awake()
		{
			if(_uiSprite == null){
				_uiSprite = gameObject.GetComponent<UISprite>();
				if(_uiSprite == null){
					Log.Error("This gameobject ({0}) dones't has UISprite", gameObject.name);
				}
			}
			
			_assetUri = string.Empty;
			_loading = false;
			_ready = true;
			
			// Replays a SetAtlas made before Awake. Ready is now true, so this time the load
			// actually starts.
			if(_curAssignData != null){
				SetAtlas(_curAssignData.path, _curAssignData.atlasName, _curAssignData.spriteName, _curAssignData.cb, _curAssignData.args);
			}
		}
		
		// Use this for initialization
		void Start ()
		{
		}
		
		// Update is called once per frame
		void Update ()
		{
		}
		
		private void OnDestroy()
		{
			if(GameRuntime.IsShuttingDown){
				return;
			}
			
			RemoveAtlas();
		}
		
		void CbLoadAtlasFinish(AssetData assetData, AssetException exception, params object[] args)
		{
			_loading = false;
			string spriteName = args[0] as string;
			CompleteCallback cb = args[1] as CompleteCallback;
            object[] cbArgs = args[2] as object[];
			
			if(assetData != null){
				GameObject go = assetData.Asset as GameObject;
				if (go == null)
                {
                    Log.Error("AssignAtlasToSprite : gameobject error because exception :\n{0} not load.", spriteName);
                    if (cb != null)
                    {
                        cb(false, cbArgs);
                    }

                    return;
                }
                UIAtlas atlas = go.GetComponent<UIAtlas>();
				
				// Applies the result only while it is still the current request. For example,
				// SetAtlas(p,"a","s1") followed by SetAtlas(p,"b","s2") before the first load
				// returns: the "a" result fails the name check and is dropped without a reference
				// or a callback.
				if(atlas != null && Ready && _curAssignData != null && _curAssignData.atlasName == atlas.name && _curAssignData.spriteName == spriteName){
					_assetUri = assetData.Uri;
					Atlas = atlas;
                    if (!_emptySprite)
                    {
                        SpriteName = spriteName;
                    }
					
					// The reference is taken only after a successful assignment, and RemoveAtlas
					// gives it back through _assetUri.
					SingletonBase<AssetsManager>.Instance.IncreaseAssetRefCount(_assetUri);
					_curAssignData = null;
					
					if(cb != null){
						cb(true, cbArgs);
					}
				}
			}else{
				if(cb != null){
                    cb(false, cbArgs);
				}
				Log.Warn("AssignAtlasToSprite : load error because exception :\n{0}", exception.Message);
            }
		}
    }
}
