// Part of the engine stand-in for Unity (Unity does not run here): WWW over real HTTP (and file://).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		byte[] data;
		string errorText;
		volatile bool done;
		AssetBundle bundle;

		public WWW(string url)
		{
			this.url = url;
			Task.Run(Fetch);
		}

		async Task Fetch()
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
					data = File.ReadAllBytes(new Uri(url).LocalPath);
				else
				{
					using HttpResponseMessage response = await client.GetAsync(url);
					data = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) { errorText = e.Message; }
			finally { done = true; }
		}

		public string url { get; }
		public bool isDone => done;
		public float progress => done ? 1f : 0f;
		public string error => done ? errorText : null;
		public byte[] bytes => done && data != null ? data : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		/// <summary>
		/// Always a new blank 1×1 texture, whatever was downloaded.
		/// </summary>
		public Texture2D texture => new Texture2D(1, 1);
		public AssetBundle assetBundle => done && errorText == null ? bundle ?? (bundle = new AssetBundle { name = url }) : null;
		public void Dispose() { }

		public static string EscapeURL(string s) => HttpUtility.UrlEncode(s, Encoding.UTF8);
		/// <summary>
		/// The version is ignored and nothing is cached: each call downloads again.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
	}
}
