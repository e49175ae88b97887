// Part of the engine stand-in for Unity (Unity does not run here): asset types; nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.Wake();
			return so;
		}
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

		internal void Wake()
		{
			Engine.Call(this, "Awake");
			Engine.Call(this, "OnEnable");
		}
	}

	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];
		public string text => Encoding.UTF8.GetString(data);
		public byte[] bytes => data;
		public override string ToString() => text;
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		// A 1x1 transparent PNG: what encoding or capturing the screen gives here.
		internal static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		/// <summary>
		/// EncodeToPNG always gives the same blank 1x1 PNG, and ReadPixels and Apply do nothing,
		/// whereas Unity encodes the texture's pixels.
		/// </summary>
		public byte[] EncodeToPNG() => (byte[])BlankPng.Clone();
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader here, whereas Unity returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			renderQueue = source.renderQueue;
			foreach (var t in source.textures) textures[t.Key] = t.Value;
			name = source.name;
		}
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Texture GetTexture(string propertyName) => textures.TryGetValue(propertyName, out Texture t) ? t : null;
		public void SetTexture(string propertyName, Texture texture) => textures[propertyName] = texture;
		/// <summary>
		/// Always gives the default value here, whereas Unity returns the tag the shader sets.
		/// </summary>
		public string GetTag(string tag, bool searchFallbacks, string defaultValue) => defaultValue;
	}

	public class Mesh : Object
	{
		public Vector2[] uv { get; set; } = new Vector2[0];
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class RuntimeAnimatorController : Object { }

	public class Font : Object { }

	public sealed class LightmapData
	{
		public Texture2D lightmapFar { get; set; }
		public Texture2D lightmapNear { get; set; }
	}

	public enum LightmapsMode { Single, Dual, Directional }

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
		public static LightmapsMode lightmapsMode { get; set; }
	}

	public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static float fogDensity { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300;
	}

	// A downloaded bundle here holds the same files as the Resources folder: an asset name is a file there, in any folder.
	public class AssetBundle : Object
	{
		public Object Load(string name) => Load(name, typeof(Object));
		public Object Load(string name, Type type)
		{
			string root = EngineHost.ResourcesRoot, stem = Path.GetFileNameWithoutExtension(name);
			string file = Directory.Exists(root) ? Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), stem, StringComparison.OrdinalIgnoreCase)) : null;
			return file == null ? null : Resources.Load(Path.ChangeExtension(Path.GetRelativePath(root, file), null).Replace('\\', '/'), type);
		}
		/// <summary>
		/// LoadAll gives an empty array and Unload does nothing here, whereas Unity returns the
		/// bundle's assets and unloads the bundle.
		/// </summary>
		public Object[] LoadAll() => new Object[0];
		public AssetBundleRequest LoadAsync(string name, Type type) => new AssetBundleRequest { asset = Load(name, type), isDone = true, progress = 1 };
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
