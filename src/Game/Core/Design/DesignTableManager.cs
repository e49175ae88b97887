/*
 * Singleton cache of design tables loaded asynchronously as ScriptableObject assets from the pack
 * folder through AssetsManager. Preloading queues each table name once and counts completed loads,
 * which drives Progress and Ready. Each loaded table holds one asset reference and is indexed by
 * name and by asset type. A table read more than 300 seconds after its last load triggers a
 * background reload, which replaces the cached asset when its Uri has changed. ClearAllDesignData
 * releases every reference and resets all state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using Game.Core.Common;
using Game.Core.Asset;
using Game.Design;
using TitanUtil;

namespace Game.Core.Design
{
		public class DesignTableManager : SingletonBase<DesignTableManager>
		{
				/// <summary>
				/// Table name to loaded asset data; each entry holds one reference in
				/// AssetsManager.
				/// </summary>
				private Dictionary<string, AssetData> _tables;
				/// <summary>
				/// Filled by the preload callbacks; Dictionary.Add throws if two tables load as the
				/// same asset type.
				/// </summary>
				private Dictionary<System.Type, string> _type2TableNameMap;
				/// <summary>
				/// Names queued since the last time Ready became true.
				/// </summary>
				private List<string> _preloadTableList;
				/// <summary>
				/// Table name to the realtimeSinceStartup value of its last accepted load.
				/// </summary>
				private Dictionary<string, float> _checkTableDic;
				private bool _isReady;
				/// <summary>
				/// Successful preloads since the last time Ready became true; failed loads are not
				/// counted.
				/// </summary>
				private int _loadCount;
		
				public DesignTableManager ()
				{
				}
		
				public float Progress {
						get {
								// For example, 2 of 5 queued tables loaded gives 0.4.
								if (this._isReady) {
										return 1f;
								}
								return (float)this._loadCount / this._preloadTableList.Count;
						}
				}
		
				public bool Ready {
						get {
								// Reading Ready also changes state: once at least one load has
								// completed and the count reaches the queue length, it marks ready
								// and resets the queue and count. After that, NeedPreloadTotal and
								// AlreadyPreloadCount read 0. If any queued table fails, the count
								// never reaches the queue length.
								if (this._isReady == false && this._loadCount != 0 && this._loadCount >= this._preloadTableList.Count) {
										this._isReady = true;
										this._preloadTableList.Clear ();
										this._loadCount = 0;
								}
								return this._isReady;
						}
				}
		
				public int NeedPreloadTotal {
						
						get {
								
								return this._preloadTableList.Count;
						}
				}
		
				public int AlreadyPreloadCount {
						
						get {
								
								return this._loadCount;
						}
				}
		
				public void PreloadAllDesignTable ()
				{
						// Queues every name in DesignFileName.DESIGN_FILES; names already cached
						// or queued are skipped by AddPreloadDesignTable.
						for (int i = 0; i < DesignFileName.DESIGN_FILES.Length; i++) {
								AddPreloadDesignTable (DesignFileName.DESIGN_FILES [i]);
						}
				}
		
				/// <summary>
				/// 用来添加设计表加载队列
				/// </summary>
				public void AddPreloadDesignTable (string fileName)
						{
						// A cached table is skipped. This lookup can also start an age check on
						// that table.
						UnityEngine.Object obj = GetDesignTable (fileName);
			
						if (obj != null) {
								return;
						}
			
						List<string> list = this._preloadTableList;
						for (int i = 0; i < list.Count; i++) {
								string text = list [i];
								if (text == fileName) {
										return;
								}
						}
			
						// New work clears the ready flag, so Progress and Ready cover the added
						// table.
						if (this._isReady) {
								this._isReady = false;
						}
			
						this._preloadTableList.Add (fileName);
			
						DoLoadingAsset (fileName, this.PreLoadAssetFinish);
		
				}
		
				/// <summary>
				/// 根据设计表类型从缓存中获取
				/// </summary>
				/// <returns>The design table.</returns>
				public T GetDesignTable<T> () where T : UnityEngine.Object
						{
			
						System.Type type = typeof(T);
						// The type map is filled only by the preload callbacks, so a type whose
						// table has not loaded yet returns null.
						if (this._type2TableNameMap.ContainsKey (type)) {
								string key = this._type2TableNameMap [type];
								return (this.GetDesignTable (key) as T);
						}
						return default(T);
				}
		
				/// <summary>
				/// 根据设计表名字从缓存中获取
				/// </summary>
				/// <returns>The design table.</returns>
					public UnityEngine.Object GetDesignTable (string name)
					{
						// The age check is keyed by the asset object's name, not the lookup key,
						// so it only runs when that name matches a table name.
						UnityEngine.Object obj = (!this._tables.ContainsKey (name)) ? null : this._tables [name].Asset;
						if (obj != null) {
								this.CheckAssetData (obj.name);
						}
						return obj;
				}
		
				public void ClearAllDesignData ()
				{
						// While shutting down, reference counts are not decreased; the local state
						// is cleared either way.
						if (!GameRuntime.IsShuttingDown) {
								foreach (AssetData current in this._tables.Values) {
										AssetsManager.Instance.DecreaseAssetRefCount (current);
								}
						}
						
						this._tables.Clear ();
						this._preloadTableList.Clear ();
						this._isReady = false;
						this._loadCount = 0;
						this._checkTableDic.Clear ();
						this._type2TableNameMap.Clear ();
				}
		
				private void Awake ()
				{
						// Makes sure the GameRuntime singleton exists, since ClearAllDesignData
						// reads GameRuntime.IsShuttingDown.
						Common.SingletonBase<GameRuntime>.Touch ();
						this._tables = new Dictionary<string, AssetData> ();
						this._preloadTableList = new List<string> ();
						this._isReady = false;
						this._loadCount = 0;
						this._checkTableDic = new Dictionary<string, float> ();
						this._type2TableNameMap = new Dictionary<System.Type, string> ();
				}
		
				private void Start ()
				{
				}
		
				private void Update ()
				{
				}
		
				private void OnDestroy ()
				{
						this.ClearAllDesignData ();
				}
		
				/// <summary>
				/// 检测更新
				/// </summary>
				/// <param name="name">设计表名字</param>
				private void CheckAssetData (string name)
				{
						// The timestamp is only refreshed when a reload brings a different Uri, so
						// while the Uri stays the same, every read of a table older than 300
						// seconds issues another load.
						if (this._checkTableDic.ContainsKey (name) && Time.realtimeSinceStartup - this._checkTableDic [name] > 300f) {
								this.DoLoadingAsset (name, this.CheckAssetDataFin);
						}
				}
		
				//加载设计表
				private void DoLoadingAsset (string fileName, AssetsManager.CbGetObjectOrGetFile cb)
						{
						string root = DesignPathDefine.XMLPACKROOT;
						string uriFormat = "{0}";
						// The URI is the pack folder itself, and the file name goes in as the
						// asset name and as the callback argument.
						string uri = string.Format (uriFormat, root);
			
						AssetUri assetUri = new AssetUri (uri, fileName, TypeControl.ScriptableObject);
						AssetsManager.Instance.GetObject (assetUri, cb, new object[]{fileName});
				}

				private void CheckAssetDataFin (AssetData assetData, AssetException assetException, params object[] args)
						{
						// The table name comes back as the first argument given to DoLoadingAsset.
						string text = args [0] as string;
						if (assetData != null) {
								if (!this._tables.ContainsKey (text)) {
										Log.Warn ("DesignTableManager: Check table ({0}) is not exist.", new object[]{text});
								} else if (assetData.Uri != this._tables [text].Uri) {
										Log.Warn ("DesignTableManager: The table ({0}) need update.", new object[]{text});
										// The new asset replaces the cached one and takes over its
										// reference count.
										AssetsManager.Instance.IncreaseAssetRefCount (assetData);
										AssetsManager.Instance.DecreaseAssetRefCount (this._tables [text]);
										this._tables [text] = assetData;
										this._checkTableDic [text] = Time.realtimeSinceStartup;
								}
						} else {
								// On failure, the cached table is kept and only the error is
								// logged.
								Log.Error (assetException.Message, new object[0]);
						}
				}
		
				private void PreLoadAssetFinish (AssetData assetData, AssetException assetException, params object[] args)
						{
						// The first successful load for a name is cached and gets one reference; a
						// later load for the same name only logs a warning.
						string text = args [0] as string;
						if (assetData != null) {
								if (!this._tables.ContainsKey (text)) {
										this._tables.Add (text, assetData);
										this._type2TableNameMap.Add (assetData.Asset.GetType (), text);
										this._checkTableDic [text] = Time.realtimeSinceStartup;
										AssetsManager.Instance.IncreaseAssetRefCount (assetData);
										this._loadCount++;
								} else {
										Log.Warn ("DesignTableManager: Preload table ({0}) but it is exist.", new object[]{text});
								}
						} else {
								Log.Error ("The file ({0}) is not loaded. Beacause error:{1}", new object[]{text, assetException.Message});
						}
						// Reading Ready here carries out the ready transition once the final table
						// arrives.
						this._isReady = this.Ready;
				}
		
				/// <summary>
				/// Loads the XML text at Resources path "design/" plus the name and parses it, then
				/// wraps it as AssetData and passes it synchronously to TestPreLoadAssetFinish.
				/// </summary>
				private void TestDoLoadingDesignData (string filename, AssetsManager.CbGetObjectOrGetFile cb)
						{
						string uriFormat = "{0}";
			
						string resName = string.Format ("design/{0}", filename);
						TextAsset textAsset = Resources.Load (resName) as TextAsset;
						XmlDocument doc = new XmlDocument ();
						doc.LoadXml (textAsset.text);
			
						XmlNodeList nodeList = doc.SelectSingleNode ("data").ChildNodes;
						foreach (XmlNode node in nodeList) {
								XmlAttributeCollection xac = node.Attributes;
								for (int i=0; i<xac.Count; ++i) {
					
								}
						}
									
						string uri = string.Format (uriFormat, resName);
			
						AssetUri assetUri = new AssetUri (uri, filename, TypeControl.ScriptableObject);
			
						AssetData assetData = new AssetData (textAsset, assetUri.ToString ());
						TestPreLoadAssetFinish (assetData, null, new object[]{filename});			
				}
				/// <summary>
				/// Same bookkeeping as PreLoadAssetFinish, except that it does not increase the
				/// asset reference count.
				/// </summary>
				private void TestPreLoadAssetFinish (AssetData assetData, AssetException assetException, params object[] args)
						{
						string text = args [0] as string;
						if (assetData != null) {
								if (!this._tables.ContainsKey (text)) {
										this._tables.Add (text, assetData);
										this._type2TableNameMap.Add (assetData.Asset.GetType (), text);
										this._checkTableDic [text] = Time.realtimeSinceStartup;
										this._loadCount++;
								} else {
										Log.Warn ("DesignTableManager: Preload table ({0}) but it is exist.", new object[]{text});
								}
						} else {
								Log.Error ("assetData is null", new object[0]);
						}
						this._isReady = this.Ready;
				}
		}
}
