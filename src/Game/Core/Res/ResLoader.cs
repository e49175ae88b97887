/*
 * Loads a batch of assets through AssetsManager and reports them together. Each request carries a
 * shared LoadHandle and its index, so results are stored in URI order. The callback fires once
 * when all have arrived, or once on the first error. An empty URI array calls back at once with an
 * empty array.
 */
using Game.Core.Asset;
using Game.Core.Common;
using TitanUtil;

namespace Game.Core.Res
{
	public sealed class ResLoader
	{
		private sealed class LoadHandle
		{
			private AssetData[] _dataLoaded;
			private int _dataCounter;
			private CbLoadRes _cb;
			private object[] _cbArgs;

			public LoadHandle(int size, CbLoadRes cb, object[] cbArgs)
			{
				this._dataLoaded = new AssetData[size];
				this._dataCounter = 0;
				this._cb = cb;
				this._cbArgs = cbArgs;
				this.IsCanceled = false;
			}

			public bool IsLoaded
			{
				get
				{
					// Cancellation wins, so a canceled handle never counts as loaded even when
					// every slot is filled.
					return !IsCanceled && _dataCounter == _dataLoaded.Length;
				}
			}

			public bool IsCanceled
			{
				get; private set;
			}

			public void Callback(AssetException assetException = null)
			{
				if (_cb == null)
					return;
				if (assetException != null)
				{
					_cb(null, assetException, _cbArgs);
				}
				else
				{
					_cb(_dataLoaded, null, _cbArgs);
				}
			}

			public void Cancel()
			{
				this.IsCanceled = true;
			}

			/// <summary>
			/// 设置指定位置的已加载的资源数据
			/// </summary>
			/// <param name="i"></param>
			/// <param name="data"></param>
			/// <returns></returns>
			public void SetLoadedData(int i, AssetData data)
			{
				// Only the first result for a slot counts, so a repeated delivery for one index
				// cannot push the counter to completion early. Example: with three URIs arriving
				// as indices 2, 0, 2, 1, the counter goes 1, 2, 2, 3 and completes on the last.
				if (_dataLoaded[i] == null)
				{
					_dataLoaded[i] = data;
					_dataCounter++;
				}
			}
		}


		public delegate void CbLoadRes(AssetData[] assetData, AssetException assetException, object[] args);

		public ResLoader()
		{
		}

		/// <summary>
		/// 资源加载方法
		/// </summary>
		/// <param name="uris"></param>
		/// <param name="cb"></param>
		/// <param name="args"></param>
		public void Load(AssetUri[] uris, CbLoadRes cb, params object[] args)
		{
			var handle = new LoadHandle(uris.Length, cb, args);

			if (uris.Length == 0)
			{
				handle.Callback();
				return;
			}

			for (int i = 0; i < uris.Length; i++)
			{
				// The handle and the index travel as callback args and come back in CbLoad as
				// args[0] and args[1].
				SingletonBase<AssetsManager>.Instance.GetObject(uris[i], CbLoad, handle, i);
			}
		}

		private void CbLoad(AssetData assetData, AssetException assetException, object[] args)
		{
			var handle = (LoadHandle)args[0];

			// 如果调用者提前终止资源加载，则不再执行回调
			if (handle.IsCanceled)
				return;

			// The first failure cancels the handle and reports only that error; later results for
			// the batch stop at the cancel check above.
			if (assetException != null)
			{
				Log.Error(assetException.ToString());

				if (!handle.IsCanceled)
				{
					handle.Cancel();
					handle.Callback(assetException);
				}
				return;
			}

			// 如果某个资源已经加载完成的话
			var selfIndex = (int)args[1];
			handle.SetLoadedData(selfIndex, assetData);
			
			// 如果全部加载完成的话
			if (handle.IsLoaded)
			{
				handle.Callback();
			}
		}
	}
}
