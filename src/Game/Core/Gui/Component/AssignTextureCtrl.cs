/*
 * Loads a texture through AssetsManager, either as a bundled asset or as a downloaded file, and
 * shows it on a UITexture, holding one reference on the loaded URI. SetTexture records the request
 * in _curAssignData and starts the load only when Ready. The callback applies only a texture whose
 * name matches the latest request, takes a reference and invokes that request's callback.
 * RemoveTexture releases the reference, while EnforceDeleteTexture forces release. Awake does not
 * replay a request made before it ran, and load failures only log without calling back.
 */
using UnityEngine;
using TitanUtil;

using Game.Core.Asset;
using Game.Core.Common;
namespace Game.Core.Gui.Component
{
    sealed class AssignTextureData
    {
        public string path;
        public string textureName;
        public AssignTextureCtrl.CompleteCallback cb;
        public object[] args;
    }
	public class AssignTextureCtrl : MonoBehaviour
	{
		public delegate void CompleteCallback(params object[] args);
		
		[SerializeField] 
		private UITexture _uiTexture;
		private string _assetUri;
		private bool _loading;
		private bool _ready;
		private AssignTextureData _curAssignData;
		
		public Texture Texture {
			get{
				// Falls back to the material's texture when none is set directly, and returns null
				// when neither exists.
				if(_uiTexture.mainTexture != null){
					return _uiTexture.mainTexture;
				}else if(Material != null){
					return Material.mainTexture;
				}else{
					return null;
				}
			}
			set{
				if(_uiTexture.mainTexture != value){
					_uiTexture.mainTexture = value;
				}
			}
		}

		public Material Material {
			get{
				return _uiTexture.material;
			}
			set{
                if (_uiTexture.material != value)
                {
                    _uiTexture.material = value;
                }
			}
		}
		
		public Shader Shader {
			get{
				if(Material != null){
					return Material.shader;
				}else if(_uiTexture.shader == null){
					// With no material and no shader, this getter writes "Unlit/Transparent
					// Colored", looked up by name, into the UITexture and returns it.
					_uiTexture.shader = Shader.Find("Unlit/Transparent Colored");
				}
				
				return _uiTexture.shader;
			}
			set{
				if(_uiTexture.shader != value){
					_uiTexture.shader = value;
				}
			}
		}
		
		public bool Ready {
			get {
				return _ready;
			}
		}
		/// <summary>
        /// 预加载图片
        /// </summary>
        /// <param name="path">在AssetBundle中的目录</param>
        /// <param name="textureName">图片名</param>
        /// <param name="cb">回调函数</param>
        /// <param name="args">回调函数的参数</param>
        /// <returns>无</returns>
		public static void PreloadTexture(string path, string textureName, CompleteCallback cb, params object[] args)
        {
            AssetUri assetUri = new AssetUri(path, textureName, TypeControl.Texture);
            SingletonBase<AssetsManager>.Instance.GetObject(assetUri, CbPreloadTextureFinish, new object[]{cb, args});
        }

        private static void CbPreloadTextureFinish(AssetData assetData, AssetException exception, params object[] args)
        {
            if (assetData != null)
            {
                AssignTextureCtrl.CompleteCallback cb = args[0] as AssignTextureCtrl.CompleteCallback;
                object[] cbArgs = args[1] as object[];
                if (cb != null)
                {
                    cb(cbArgs);
                }
            }
            else
            {
                // A failed preload only logs, and the caller's callback is never invoked.
                Log.Error("AssignTextureCtrl : load error because exception :\n{0}", exception.Message);
            }
        }
		
		/// <summary>
        /// 设置显示的texture
        /// </summary>
        /// <param name="path">在AssetBundle中的目录</param>
        /// <param name="textureName">图片名</param>
        /// <param name="download">是否下载图片并显示</param>
        /// <param name="cb">回调函数</param>
        /// <param name="args">回调函数的参数</param>
		public void SetTexture(string path, string textureName, bool download, CompleteCallback cb, params object[] args)
		{
			// If a texture with the same name is already shown, this returns without loading and
			// without calling back.
			if(Texture != null && Texture.name == textureName){
				return;
			}
			
			RemoveTexture();
			_curAssignData = new AssignTextureData();
            _curAssignData.path = path;
            _curAssignData.textureName = textureName;
            _curAssignData.cb = cb;
            _curAssignData.args = args;

			// Before Awake the request is only stored, and Awake never starts it.
			if(Ready){
                AssetUri assetUri = new AssetUri(path, textureName, TypeControl.Texture);
                if (!download)
                {
                    Debug.Log(assetUri);
                    SingletonBase<AssetsManager>.Instance.GetObject(assetUri, CbLoadTextureFinish, new object[] { cb, args });
                }
                else
                {
                    // With download set, GetDownloadFile is used instead of GetObject, and both
                    // report to the same callback.
                    SingletonBase<AssetsManager>.Instance.GetDownloadFile(assetUri, CbLoadTextureFinish, new object[] { cb, args });
                } 
                _loading = true;
			}
		}
		
		public void RemoveTexture()
		{
			if(!Ready){
				return;
			}
			
			if(GameRuntime.IsShuttingDown){
				return;
			}
			
			Texture = null;
			
			// _assetUri is empty whenever no reference is held, so a repeated call cannot
			// decrement twice.
			if(_assetUri != string.Empty){
				SingletonBase<AssetsManager>.Instance.DecreaseAssetRefCount(_assetUri);
			}
			_assetUri = string.Empty;
		}
		
		public void EnforceDeleteTexture()
		{
			if(!Ready){
				return;
			}
			
			Texture = null;
			
			if(_assetUri != string.Empty){
				SingletonBase<AssetsManager>.Instance.EnforceReleaseAsset(_assetUri);
			}
			_assetUri = string.Empty;
		}
		
		void Awake()
		{
			if(_uiTexture == null){
				_uiTexture = gameObject.GetComponent<UITexture>();
				if(_uiTexture == null){
					Log.Error("This gameobject ({0}) dones't has UITexture", gameObject.name);
				}
			}
			
			_assetUri = string.Empty;
			_loading = false;
			_ready = true;
		}
		
		// Use this for initialization
		void Start ()
		{
		}
		
		// Update is called once per frame
		void Update ()
		{
		}
        
		void CbLoadTextureFinish(AssetData assetData, AssetException exception, params object[] args)
		{
			_loading = false;
			
			if(assetData != null){
				Debug.Log(assetData.Asset);
                Texture texture = assetData.Asset as Texture;
				// Only the latest request's texture is applied, matched by name. A result arriving
				// after _curAssignData was cleared is ignored.
				if(texture != null && Ready && _curAssignData != null && _curAssignData.textureName == texture.name){
					_assetUri = assetData.Uri;
					Texture = texture;
					
					SingletonBase<AssetsManager>.Instance.IncreaseAssetRefCount(_assetUri);
                    if (_curAssignData.cb != null)
                    {
                        _curAssignData.cb(_curAssignData.args);
                    }
					// Cleared after the callback, so a second result with the same name is not
					// applied again.
					_curAssignData = null;
				}
			}else{
				Log.Error("AssignTextureCtrl : load error because exception :\n{0}", exception.Message);
			}
		}
    }
}
