// Part of the engine stand-in for Unity (Unity does not run here): the frame loop, object life cycle, coroutines, invokes and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal sealed class Invocation { public MonoBehaviour owner; public string name; public float time; }

		internal static void Reset()
		{
			foreach (GameObject g in Roots().ToList()) DestroyNow(g);
			// Objects made by OnDestroy messages meanwhile go too, without messages of their own.
			foreach (GameObject g in objects.ToList()) { foreach (Component c in g.components) c.destroyed = true; g.destroyed = true; }
			objects.Clear(); scripts.Clear(); started.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
			Triggers.Reset();
		}

		internal static void Register(GameObject g) => objects.Add(g);
		internal static IEnumerable<GameObject> SceneGameObjects() => objects.Where(g => !g.destroyed).ToList();
		internal static IEnumerable<GameObject> Roots() => SceneGameObjects().Where(g => g.transform.parent == null);
		// Active objects and enabled components only, as Unity's FindObjectsOfType.
		internal static IEnumerable<Object> SceneObjects(Type type)
		{
			if (type == typeof(GameObject)) return SceneGameObjects().Where(g => g.activeInHierarchy);
			return SceneGameObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList())
				.Where(c => !c.destroyed && type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled));
		}

		// By full name (or a component's short name) in the loaded assemblies, then in the assemblies they reference.
		internal static Type FindType(string name)
		{
			Type found = Search(name);
			if (found != null) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().ToList())
				foreach (AssemblyName r in a.GetReferencedAssemblies())
					try { Assembly.Load(r); } catch (Exception) { }
			return Search(name);
		}

		static Type Search(string name) =>
			AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
			?? AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
				.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));

		// --- messages ---

		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			if (methods.TryGetValue((type, name, argCount), out MethodInfo found)) return found;
			bool scripted = typeof(MonoBehaviour).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type);
			for (Type t = type; scripted && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
				if (found != null) break;
			}
			return methods[(type, name, argCount)] = found;
		}

		// Calls a message if the script has it; exceptions are logged, as Unity does, and the frame goes on.
		internal static bool Call(Object c, string name, params object[] args)
		{
			if (c.destroyed) return false;
			MethodInfo m = FindMethod(c.GetType(), name, args.Length);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(c, args.Length == 0 ? null : args);
				if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, null);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return true;
		}

		internal static bool Send(GameObject g, string name, object value)
		{
			bool any = false;
			foreach (Component c in g.components.ToList())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				if (value != null && FindMethod(c.GetType(), name, 1) != null) any |= Call(c, name, value);
				else if (FindMethod(c.GetType(), name, 0) != null) any |= Call(c, name);
				else if (FindMethod(c.GetType(), name, 1) != null) any |= Call(c, name, new object[] { null });
			}
			return any;
		}

		// --- life cycle ---

		internal static void Added(Component c)
		{
			if (c.go.InAsset) return;
			if (c is MonoBehaviour mb) scripts.Add(mb);
			if (c.go.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
			}
			if (c is Behaviour b && b.enabledValue && !b.live && !b.destroyed && b.go.activeInHierarchy)
			{
				b.live = true;
				Call(b, "OnEnable");
			}
		}

		internal static void Activate(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (Component c in g.components.ToList())
			{
				if (c.destroyed) continue;
				Wake(c);
				if (!g.activeInHierarchy) return;
			}
			foreach (Transform t in g.transform.children.ToList()) Activate(t.gameObject);
		}

		internal static void Deactivate(GameObject g)
		{
			foreach (Component c in g.components.ToList())
			{
				if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
				if (c is Behaviour b && b.live) { b.live = false; Call(b, "OnDisable"); }
			}
			foreach (Transform t in g.transform.children.ToList()) Deactivate(t.gameObject);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.go.InAsset) return;
			if (b.enabledValue) { if (b.go.activeInHierarchy) Wake(b); }
			else if (b.live) { b.live = false; Call(b, "OnDisable"); }
		}

		internal static void QueueDestroy(Object o, float t) => destroyQueue.Add((o, Time.time + t));

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy) Deactivate(g);
				DestroyTree(g);
				g.transform.Detach();
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (o is Component c)
			{
				if (c is Behaviour b && b.live) { b.live = false; Call(b, "OnDisable"); }
				Drop(c);
				c.go.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void DestroyTree(GameObject g)
		{
			foreach (Component c in g.components.ToList()) Drop(c);
			foreach (Transform t in g.transform.children.ToList()) DestroyTree(t.gameObject);
			g.destroyed = true;
			objects.Remove(g);
		}

		static void Drop(Component c)
		{
			if (c.awoken) Call(c, "OnDestroy");
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				scripts.Remove(mb);
				started.Remove(mb);
				StopCoroutines(mb, x => true);
				invokes.RemoveAll(i => i.owner == mb);
			}
		}

		// --- coroutines and invokes ---

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, methodName = methodName };
			c.routines.Add(routine);
			coroutines.Add(c);
			Run(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList())
			{
				c.done = true;
				coroutines.Remove(c);
			}
		}

		// Runs the coroutine until its next wait; a yielded IEnumerator runs nested, as a coroutine of its own would.
		static void Run(Coroutine c)
		{
			while (!c.done)
			{
				if (c.routines.Count == 0) { Finish(c); return; }
				IEnumerator top = c.routines[c.routines.Count - 1];
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(c); return; }
				if (c.done) return;
				if (!more) { c.routines.RemoveAt(c.routines.Count - 1); continue; }
				object y = top.Current;
				if (y is IEnumerator inner) { c.routines.Add(inner); continue; }
				c.wait = y;
				c.frame = Time.frameCount;
				if (y is WaitForSeconds w) c.until = Time.time + w.seconds;
				return;
			}
		}

		// A coroutine waiting for this one goes on at once, as in Unity.
		static void Finish(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
			foreach (Coroutine waiting in coroutines.Where(w => w.wait == c && !w.done).ToList()) Run(waiting);
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			if (endOfFrame) return c.wait is WaitForEndOfFrame;
			if (Time.frameCount <= c.frame) return false;
			switch (c.wait)
			{
				case WaitForEndOfFrame _: return false;
				case WaitForSeconds _: return Time.time >= c.until;
				case WWW w: return w.isDone;
				case AsyncOperation a: return a.isDone;
				case Coroutine inner: return inner.done;
				default: return true;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToList())
				if (!c.done && Ready(c, endOfFrame)) Run(c);
		}

		internal static void Invoke(MonoBehaviour owner, string name, float delay) =>
			invokes.Add(new Invocation { owner = owner, name = name, time = Time.time + delay });
		internal static void CancelInvoke(MonoBehaviour owner, string name) => invokes.RemoveAll(i => i.owner == (object)owner && (name == null || i.name == name));

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToList())
			{
				if (i.time > Time.time || !invokes.Contains(i)) continue;
				invokes.Remove(i);
				if (FindMethod(i.owner.GetType(), i.name, 0) == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
				else Call(i.owner, i.name);
			}
		}

		// --- the frame ---

		internal static void Step(float delta)
		{
			Time.Advance(delta);
			Input.BeginFrame();
			foreach (MonoBehaviour mb in scripts.ToList())
				if (mb.live && !mb.destroyed && started.Add(mb)) Call(mb, "Start");
			// FixedUpdate runs exactly once per step here, whatever the delta; Unity runs it on a
			// fixed timestep, zero or several times in one frame.
			ForLive("FixedUpdate");
			Triggers.Step();
			ForLive("Update");
			RunInvokes();
			RunCoroutines(false);
			SceneLoading.Step();
			ForLive("LateUpdate");
			GUILayout.drawing = new List<string>();
			// OnGUI is called once per step here; Unity calls it several times a frame, once for
			// each GUI event such as layout and repaint.
			ForLive("OnGUI");
			GUILayout.shown = GUILayout.drawing;
			GUILayout.pressed = null;
			RunCoroutines(true);
			foreach (var d in destroyQueue.Where(d => d.time <= Time.time).ToList())
			{
				destroyQueue.Remove(d);
				if (!d.obj.destroyed) DestroyNow(d.obj);
			}
			SceneLoading.LoadPending();
		}

		static void ForLive(string message)
		{
			foreach (MonoBehaviour mb in scripts.ToList())
				if (mb.live && !mb.destroyed && started.Contains(mb)) Call(mb, message);
		}

		internal static void Broadcast(string message, params object[] args)
		{
			foreach (MonoBehaviour mb in scripts.ToList())
				if (mb.awoken && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, message, args);
		}

		// --- Instantiate ---

		internal static Object Clone(Object original)
		{
			if (original is GameObject g) return CloneObject(g);
			if (original is Component c)
			{
				int index = c.go.components.IndexOf(c);
				return CloneObject(c.go).components[index];
			}
			Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
			var map = new Dictionary<Object, Object> { [original] = copy };
			CopyFields(original, copy, map);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject CloneObject(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(original, null, map);
			root.name = original.name + "(Clone)";
			foreach (var pair in map)
				if (!(pair.Key is GameObject) && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			root.isAsset = false;
			foreach (GameObject g in map.Values.OfType<GameObject>())
			{
				Register(g);
				scripts.AddRange(g.components.OfType<MonoBehaviour>());
			}
			Activate(root);
			return root;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name, true) { layer = src.layer, tag = src.tag, activeSelfValue = src.activeSelfValue };
			if (parent != null) { g.isAsset = false; g.transform.SetParent(parent, false); }
			Transform t = g.transform, st = src.transform;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			map[src] = g;
			map[st] = t;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = g;
				if (c is Behaviour b) ((Behaviour)copy).enabledValue = b.enabledValue;
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.children) CloneTree(child.gameObject, t, map);
			return g;
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Object).Assembly) && Serializable(f.FieldType))
						yield return f;
		}

		internal static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// A nested array or list is accepted here, since the element check recurses; Unity's
			// serializer does not serialize jagged arrays or lists of lists.
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType || (t.IsValueType && t.Assembly == typeof(Object).Assembly);
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType()))
				f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
		}

		static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
		{
			switch (v)
			{
				// A null field stays null in the copy here; Unity's serializer does not keep null
				// for strings, arrays, lists or serializable classes, and gives empty or new
				// values instead.
				case null: return null;
				case Object o: return map.TryGetValue(o, out Object m) ? m : o;
				case string _: return v;
				case Array a:
					Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
					return na;
				case IList l when v.GetType().IsGenericType:
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in l) nl.Add(CloneValue(e, map, depth + 1));
					return nl;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || t.IsValueType && t.Assembly == typeof(Object).Assembly) return v;
			if (depth > 7) return null;
			object copy = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}
	}
}
