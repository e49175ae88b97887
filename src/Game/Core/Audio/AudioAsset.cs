using System.Collections.Generic;
using Game.Core.Asset;
using Game.Core.Common;

namespace Game.Core.Audio
{
	/// <summary>
	/// The clips of one audio type: the uri each is loaded from and, once loaded, its asset, on
	/// which it keeps one reference.
	/// </summary>
	public sealed class AudioAsset
	{
		private Dictionary<string, AssetUri> _clipsToLoad = new Dictionary<string, AssetUri>();
		private Dictionary<string, AssetData> _clipsLoaded = new Dictionary<string, AssetData>();

		public AudioAsset(AudioType audioType)
		{
			AudioType = audioType;
		}

		public AudioType AudioType {
			get;
			private set;
		}

		public void AddClipToLoad(string clipName, AssetUri clipUri)
		{
			_clipsToLoad[clipName] = clipUri;
		}

		/// <summary>
		/// A clip loaded again under the same name replaces the earlier one and releases its
		/// reference.
		/// </summary>
		public void AddClipLoaded(string clipName, AssetData clipData)
		{
			if (_clipsLoaded.ContainsKey(clipName))
			{
				SingletonBase<AssetsManager>.Instance.DecreaseAssetRefCount(_clipsLoaded[clipName]);
			}

			SingletonBase<AssetsManager>.Instance.IncreaseAssetRefCount(clipData);
			_clipsLoaded[clipName] = clipData;
		}
	}
}
