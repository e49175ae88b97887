using System;
using System.Collections.Generic;
using Game.Core.Asset;
using UnityEngine;

namespace Game.Core.Res
{
	/// <summary>
	/// Res构造器基类
	/// </summary>
	public abstract class ResBuilderBase
	{
		private Dictionary<string, UnityEngine.Object> _assets;

		public ResBuilderBase()
		{
			this._assets = new Dictionary<string, UnityEngine.Object>();
			this.Spec = null;
		}

		/// <summary>
		/// 构造
		/// </summary>
		/// <returns>构造好的资源v实例</returns>
		public abstract UnityEngine.Object Build();

		public ResSpecBase Spec
		{
			get; private set;
		}

		public void SetSpec(ResSpecBase spec)
		{
			Spec = spec;
		}

		public void SetAssetPrototype(AssetUri uri, UnityEngine.Object proto)
		{
			_assets[uri.ToString()] = proto;
		}

		/// <summary>
		/// 组件已设置的原型资源，构造出具体T类型的资源实体实例(clone)
		/// </summary>
		/// <param name="uri"></param>
		/// <returns></returns>
		public T CloneAsset<T>(AssetUri uri) where T : UnityEngine.Object
		{
			return CloneAsset(uri) as T;
		}

		/// <summary>
		/// 组件已设置的原型资源，构造出具体UnityEngine.Object类型的资源实体实例(clone)
		/// </summary>
		/// <param name="uri"></param>
		/// <returns></returns>
		public UnityEngine.Object CloneAsset(AssetUri uri)
		{
			// Throws KeyNotFoundException if no prototype was set for this uri.
			var res = UnityEngine.Object.Instantiate(_assets[uri.ToString()]) as UnityEngine.Object;
			if (res != null)
				ResUtil.TrySetActive(res, false);//为了防止 prototype 在clone 的时候 自动 gameobject.awake()
			return res;
		}

		/// <summary>
		/// 销毁之前构造的实例资源
		/// </summary>
		/// <param name="clone"></param>
		public void DestroyAssetClone(UnityEngine.Object clone)
		{
			ResUtil.Destroy(clone);
		}
	}
}
