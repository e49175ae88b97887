/*
 * Keeps callbacks to run when the app moves to the foreground or the background, each direction
 * split into a pre stage and a normal stage. Handlers are grouped under a caller key and stored
 * under an id drawn from one counter that all four tables share, so ids are unique across stages
 * and directions. The add methods return that id, or -1 for a duplicate; the matching remove
 * method needs the id together with the same isPreHandler flag. HandledAll*Handler runs the pre
 * table before the normal one.
 */
using System.Collections.Generic;

namespace Game.Core.Pause
{
	//! PauseManager
	/*!
	现在, 用来管理二种状态，前后台。
	将介面与实体分离，让切换前后台，按順序处理，有事情完全相反...
	*/
	public sealed class PauseManager
	{
		public delegate void ProcessFunc();

		/*
		handle的分類，
		為異動時間差盡快處理，先分成二個類型   
		1. 需要真正恢復式式的處理順行
		2. 畫面可能是刷白等之類的

		3. 真正處理的東西，在分成順序之分，依據序號放在dictionary裡面。

		*/
		int _identifyHandler;//這為每次加入的，序號。

		/// <summary>
		/// Goes up on each accepted background add and down on each removal by id; pre and normal
		/// handlers both count.
		/// </summary>
		int _enterBackgroundCnt;
		public int EnterBackgorundCnt
		{
			get {
				return _enterBackgroundCnt;
			}

			private set {
			}
		}

		/// <summary>
		/// Same counting, for foreground handlers.
		/// </summary>
		int _enterForegroundCnt;
		public int EnterForegroundCnt
		{
			get {
				return _enterForegroundCnt;
			}

			private set {
			}
		}
		 
		//預先先處理
		Dictionary<string, Dictionary<int, ProcessFunc>> _preForegroundDic = new Dictionary<string, Dictionary<int, ProcessFunc>>();
		/// <summary>
		/// Each table maps a caller key to its handlers by id, and one key may hold many handlers.
		/// </summary>
		Dictionary<string, Dictionary<int, ProcessFunc>> _preBackgroundDic = new Dictionary<string, Dictionary<int, ProcessFunc>>();
			
		Dictionary<string, Dictionary<int, ProcessFunc>> _foregroundDic = new Dictionary<string, Dictionary<int, ProcessFunc>>();
		Dictionary<string, Dictionary<int, ProcessFunc>> _backgroundDic = new Dictionary<string, Dictionary<int, ProcessFunc>>();

		/// <summary>
		/// Holds all four tables so that RemovedAllHandlerKey can drop a key from each of them.
		/// </summary>
		List<Dictionary<string, Dictionary<int, ProcessFunc>>> _listPauseHandler = new List<Dictionary<string, Dictionary<int, ProcessFunc>>>();

		public 	PauseManager()
		{
			Initialize();
		}

		/// <summary>
		/// A handler counts as a duplicate only if the same delegate is already under the same key.
		/// The shared id is bumped through ref before the handler is stored, so the first accepted
		/// handler gets id 1. Example: a foreground add gets 1 and a background add gets 2;
		/// re-adding the first delegate under its key returns false and leaves both counters
		/// unchanged.
		/// </summary>
		bool AddPauseHandler(Dictionary<string, Dictionary<int, ProcessFunc>> _dic, string _key, ProcessFunc _handler, ref int _identify, ref int _enterCnt)
		{
			// 不處理重複者加入
			if (!_dic.ContainsKey(_key)) {
				_dic.Add(_key, new Dictionary<int, ProcessFunc>());
			}
			if ( !_dic[_key].ContainsValue(_handler) ) {
				_identify += 1;
				_enterCnt += 1;
				_dic[_key].Add(_identify, _handler);
				return true;
			} 
			return false;
		}

		/// <summary>
		/// Searches every key of this one table only; an id added to a different table, whether
		/// another direction or stage, is not found and false is returned.
		/// </summary>
		bool RemovedPauseHandler(Dictionary<string, Dictionary<int, ProcessFunc>> _dic, int _identify, ref int _enterCnt)
		{
			foreach (Dictionary<int, ProcessFunc> var in _dic.Values) {
				if (var.ContainsKey(_identify)) {
					var.Remove(_identify);
					_enterCnt -= 1;
					return true;
				}
			}
			return false;
		}

		void HandledAllPauseHandler(bool isFrontend)
		{
			Dictionary<string, Dictionary<int, ProcessFunc>> _predic;
			Dictionary<string, Dictionary<int, ProcessFunc>> _laterdic;

			if (isFrontend) {
				_predic = _preForegroundDic;
				_laterdic = _foregroundDic;
			} else {
				_predic = _preBackgroundDic;
				_laterdic = _backgroundDic;
			}

			// Order among handlers of one stage follows Dictionary enumeration, which .NET does
			// not specify. A handler that adds or removes entries in the table being enumerated
			// makes the enumeration throw.
			foreach (Dictionary<int, ProcessFunc> var in _predic.Values) {
				foreach (ProcessFunc one in var.Values) {
					one();
				}
			}
			foreach (Dictionary<int, ProcessFunc> var in _laterdic.Values) {
				foreach (ProcessFunc one in var.Values) {
					one();
				}
			}
		
		}

		void Initialize()
		{
			_preForegroundDic.Clear();
			_preBackgroundDic.Clear();
			_foregroundDic.Clear();
			_backgroundDic.Clear();

			_listPauseHandler.Add(_preForegroundDic);
			_listPauseHandler.Add(_preBackgroundDic);
			_listPauseHandler.Add(_foregroundDic);
			_listPauseHandler.Add(_backgroundDic);
		}

		private const int _UNDEFINE = -1;
		/// <returns> -1 undefine </returns>
		public int AddForegroundPauseHandler(string _key, ProcessFunc _handler, bool isPreHandler = false)
		{
			// isPreHandler selects the table that runs before the normal one; the id must later be
			// removed with the same flag.
			Dictionary<string, Dictionary<int, ProcessFunc>> _dic;
			if (isPreHandler) {
				_dic = _preForegroundDic;
			} else {
				_dic = _foregroundDic;
			}
			if ( AddPauseHandler(_dic, _key, _handler, ref _identifyHandler, ref _enterForegroundCnt) ) {
				return _identifyHandler;
			} else {
				return _UNDEFINE;// 取代 null，
			}
		}
		public int AddBackgroundPauseHandler(string _key, ProcessFunc _handler, bool isPreHandler = false)
		{
			Dictionary<string, Dictionary<int, ProcessFunc>> _dic;
			if (isPreHandler) {
				_dic = _preBackgroundDic;
			} else {
				_dic = _backgroundDic;
			}
			if ( AddPauseHandler(_dic, _key, _handler, ref _identifyHandler, ref _enterBackgroundCnt) ) {
				return _identifyHandler;
			} else {
				return _UNDEFINE;// 取代 null
			}
		}

		public bool RemovedForegroundPauseHandler(int _identify, bool isPreHandler)
		{
			Dictionary<string, Dictionary<int, ProcessFunc>> _dic;
			if (isPreHandler) {
				_dic = _preForegroundDic;
			} else {
				_dic = _foregroundDic;
			}
			return RemovedPauseHandler(_dic, _identify, ref _enterForegroundCnt);
		}

		public bool RemovedBackgroundPauseHandler(int _identify, bool isPreHandler)
		{
			Dictionary<string, Dictionary<int, ProcessFunc>> _dic;
			if (isPreHandler) {
				_dic = _preBackgroundDic;
			} else {
				_dic = _backgroundDic;
			}
			return RemovedPauseHandler(_dic, _identify, ref _enterBackgroundCnt);
		}

		public void HandledAllForegroundHandler()
		{
			bool _isFrontend = true;
			HandledAllPauseHandler(_isFrontend);
		}
		
		public void HandledAllBackendHandler()
		{
			bool _isFrontend = false;
			HandledAllPauseHandler(_isFrontend);
		}

		/// <summary>
		/// Removes the key and all its handlers from each of the four tables.
		/// </summary>
		public void RemovedAllHandlerKey(string key)
		{
			foreach (Dictionary<string, Dictionary<int, ProcessFunc>> var in _listPauseHandler) {
				if (var.ContainsKey(key)) {
					var.Remove(key);
				}
			}

		}
	}// pauseManager
}
