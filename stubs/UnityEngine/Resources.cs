// Part of the engine stand-in for Unity (Unity does not run here): Resources reads plain text assets; AssetReader is the one reader for configs, tables and prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		// "ui/panel_login" finds ui/panel_login.* under EngineHost.ResourcesRoot (names compared without case).
		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type type)
		{
			string dir = Locate(EngineHost.ResourcesRoot, Path.GetDirectoryName(path) ?? "");
			if (dir == null) return null;
			string stem = Path.GetFileName(path);
			foreach (string file in Directory.GetFiles(dir).Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), stem, StringComparison.OrdinalIgnoreCase)).OrderBy(f => f))
			{
				Object asset = Read(file, type);
				if (asset != null) return asset;
			}
			return null;
		}

		// A path from the project folder with its extension, as "Assets/Game/conf/x.asset".
		public static Object LoadAssetAtPath(string assetPath, Type type)
		{
			string file = Locate(EngineHost.ProjectRoot, assetPath);
			return file != null && File.Exists(file) ? Read(file, type) : null;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (string key in cache.Where(p => p.Value == (object)assetToUnload).Select(p => p.Key).ToList()) cache.Remove(key);
		}
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1 };

		static string Locate(string root, string relative)
		{
			string path = root;
			foreach (string part in relative.Split('/', '\\').Where(p => p.Length > 0))
			{
				string next = Path.Combine(path, part);
				if (!File.Exists(next) && !Directory.Exists(next))
					next = Directory.Exists(path) ? Directory.EnumerateFileSystemEntries(path).FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase)) : null;
				if (next == null) return null;
				path = next;
			}
			return path;
		}

		static Object Read(string file, Type type)
		{
			if (type == typeof(TextAsset)) return new TextAsset { name = Path.GetFileNameWithoutExtension(file), data = File.ReadAllBytes(file) };
			if (!cache.TryGetValue(file, out Object asset) || asset == null) cache[file] = asset = AssetReader.Read(file);
			if (type == null || type.IsInstanceOfType(asset)) return asset;
			// Art and sound are not kept here: any file at the path stands for a blank one.
			if (type == typeof(Texture)) type = typeof(Texture2D);
			if (type == typeof(Texture2D)) return new Texture2D(1, 1) { name = asset.name };
			if (type == typeof(AudioClip) || type == typeof(Material) || type == typeof(AnimationClip) || type == typeof(RuntimeAnimatorController) || type == typeof(Font) || type == typeof(Shader) || type == typeof(Mesh))
			{
				var blank = (Object)Activator.CreateInstance(type, true);
				blank.name = asset.name;
				return blank;
			}
			return null;
		}
	}

	/// <summary>
	/// Reads a text asset file. A JSON object with "class" is an asset of that class (a ScriptableObject such as a config or
	/// design table): {"class": "Game.Conf.ConfigPatch", "fields": {"_name": value, ...}}. A JSON object with "prefab" is a
	/// prefab template: {"prefab": NODE} where NODE is {"name": "...", "active": true, "layer": 0, "tag": "...",
	/// "position"/"scale": local Vector3, "components": ["Full.Type.Name" or {"class": "Full.Type.Name", "fields": {...}}, ...], "fields": {...} (for the first
	/// component), "children": [NODE, ...]}. Any other file is a TextAsset. Field values: numbers, strings, booleans, enums by
	/// name or number, arrays/lists as JSON arrays, serializable classes and engine structs (Vector3 {"x":..}, Color {"r":..})
	/// as JSON objects; an engine object field takes "@path/to/child" (a GameObject in the prefab, "" or "@" for the node's
	/// root) or "@path:TypeName" (a component on it), or a Resources path for an asset. As Unity, null strings, arrays, lists
	/// and serializable classes come out empty, and in prefabs each GameObject/Component field that the file leaves out gets
	/// a blank child object named after the field (missing art is a blank placeholder); an explicit null keeps it null.
	/// </summary>
	internal static class AssetReader
	{
		internal static Object Read(string file)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			byte[] data = File.ReadAllBytes(file);
			JsonElement root = default;
			try
			{
				string text = System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF', ' ', '\t', '\r', '\n');
				if (text.StartsWith("{")) root = JsonDocument.Parse(text).RootElement;
			}
			catch (JsonException) { }
			if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("class", out JsonElement cls) && cls.ValueKind == JsonValueKind.String)
			{
				Type type = Engine.FindType(cls.GetString()) ?? throw new InvalidDataException(file + ": no class " + cls.GetString());
				var asset = (Object)Activator.CreateInstance(type, true);
				asset.name = name;
				Fill(asset, root.TryGetProperty("fields", out JsonElement f) ? f : default, null);
				(asset as ScriptableObject)?.Wake();
				return asset;
			}
			if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("prefab", out JsonElement node))
				return ReadPrefab(node, name);
			return new TextAsset { name = name, data = data };
		}

		static GameObject ReadPrefab(JsonElement node, string name)
		{
			var filled = new List<(Component, JsonElement)>();
			GameObject root = Build(node, null, name, filled);
			foreach (var (c, fields) in filled) Fill(c, fields, root);
			foreach (var (c, fields) in filled) AddPlaceholders(c, fields, 0);
			return root;
		}

		static GameObject Build(JsonElement node, Transform parent, string name, List<(Component, JsonElement)> filled)
		{
			var g = new GameObject(Str(node, "name") ?? name, true);
			g.transform.SetParent(parent, false);
			if (node.TryGetProperty("active", out JsonElement a)) g.activeSelfValue = a.GetBoolean();
			if (node.TryGetProperty("layer", out JsonElement l)) g.layer = l.GetInt32();
			g.tag = Str(node, "tag") ?? g.tag;
			if (node.TryGetProperty("position", out JsonElement pos)) g.transform.localPosition = (Vector3)Value(pos, typeof(Vector3), null, 0);
			if (node.TryGetProperty("scale", out JsonElement scale)) g.transform.localScale = (Vector3)Value(scale, typeof(Vector3), null, 0);
			bool first = true;
			if (node.TryGetProperty("components", out JsonElement comps))
				foreach (JsonElement c in comps.EnumerateArray())
				{
					string cls = c.ValueKind == JsonValueKind.String ? c.GetString() : Str(c, "class");
					Type type = Engine.FindType(cls) ?? throw new InvalidDataException("prefab " + name + ": no class " + cls);
					Component comp = g.GetComponent(type) is Component existing && type == typeof(Transform) ? existing : g.AddComponent(type);
					JsonElement fields = c.ValueKind == JsonValueKind.Object && c.TryGetProperty("fields", out JsonElement cf) ? cf
						: first && node.TryGetProperty("fields", out JsonElement nf) ? nf : default;
					filled.Add((comp, fields));
					first = false;
				}
			if (node.TryGetProperty("children", out JsonElement children))
				foreach (JsonElement child in children.EnumerateArray()) Build(child, g.transform, "GameObject", filled);
			return g;
		}

		static string Str(JsonElement e, string property) => e.ValueKind == JsonValueKind.Object && e.TryGetProperty(property, out JsonElement v) ? v.GetString() : null;

		// Sets the named serialized fields, then gives the rest Unity's empty values.
		static void Fill(object target, JsonElement fields, GameObject root, int depth = 0)
		{
			List<FieldInfo> all = Engine.SerializedFields(target.GetType()).ToList();
			if (fields.ValueKind == JsonValueKind.Object)
				foreach (JsonProperty p in fields.EnumerateObject())
				{
					FieldInfo f = all.FirstOrDefault(x => x.Name == p.Name) ?? throw new InvalidDataException(target.GetType().FullName + " has no serialized field " + p.Name);
					f.SetValue(target, Value(p.Value, f.FieldType, root, depth));
				}
			foreach (FieldInfo f in all)
				if (f.GetValue(target) == null && depth < 7 && Empty(f.FieldType, depth) is object empty) f.SetValue(target, empty);
		}

		static object Empty(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return null;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			object o = Activator.CreateInstance(t, true);
			Fill(o, default, null, depth + 1);
			return o;
		}

		static object Value(JsonElement e, Type t, GameObject root, int depth)
		{
			if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
			if (t.IsPrimitive || t == typeof(string)) return JsonSerializer.Deserialize(e.GetRawText(), t);
			if (typeof(Object).IsAssignableFrom(t)) return Reference(e.GetString(), t, root);
			if (t.IsArray)
			{
				List<JsonElement> items = e.EnumerateArray().ToList();
				Array a = Array.CreateInstance(t.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(Value(items[i], t.GetElementType(), root, depth + 1), i);
				return a;
			}
			if (typeof(IList).IsAssignableFrom(t) && t.IsGenericType)
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement item in e.EnumerateArray()) list.Add(Value(item, t.GetGenericArguments()[0], root, depth + 1));
				return list;
			}
			object o = Activator.CreateInstance(t, true);
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly)
			{
				foreach (JsonProperty p in e.EnumerateObject())
				{
					FieldInfo f = t.GetField(p.Name) ?? throw new InvalidDataException(t.Name + " has no field " + p.Name);
					f.SetValue(o, Value(p.Value, f.FieldType, root, depth + 1));
				}
				return o;
			}
			Fill(o, e, root, depth + 1);
			return o;
		}

		static Object Reference(string text, Type t, GameObject root)
		{
			if (text == null) return null;
			if (root == null || !(text.Length == 0 || text.StartsWith("@"))) return Resources.Load(text, t);
			string path = text.TrimStart('@');
			string typeName = null;
			int colon = path.IndexOf(':');
			if (colon >= 0) { typeName = path.Substring(colon + 1); path = path.Substring(0, colon); }
			Transform found = path.Length == 0 ? root.transform : root.transform.Find(path) ?? throw new InvalidDataException("prefab " + root.name + " has no child " + path);
			if (t == typeof(GameObject)) return found.gameObject;
			Type want = typeName == null ? t : Engine.FindType(typeName) ?? throw new InvalidDataException("no class " + typeName);
			return found.GetComponent(want) ?? throw new InvalidDataException("prefab child " + path + " has no " + want.Name);
		}

		// Missing art is a blank placeholder: a child object named after the field, with the component the field wants.
		static void AddPlaceholders(Component c, JsonElement fields, int depth)
		{
			if (depth > 2 || c.GetType().Assembly == typeof(Object).Assembly) return;
			foreach (FieldInfo f in Engine.SerializedFields(c.GetType()))
			{
				Type t = f.FieldType;
				bool wanted = t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
				if (!wanted || f.GetValue(c) != null || fields.ValueKind == JsonValueKind.Object && fields.TryGetProperty(f.Name, out _)) continue;
				var g = new GameObject(f.Name, true);
				g.transform.SetParent(c.transform, false);
				Component added = t == typeof(GameObject) || t == typeof(Transform) ? null : g.AddComponent(t);
				f.SetValue(c, t == typeof(GameObject) ? g : t == typeof(Transform) ? g.transform : (object)added);
				if (added != null)
				{
					Fill(added, default, null);
					AddPlaceholders(added, default, depth + 1);
				}
			}
		}
	}
}
