// Part of the engine stand-in for Unity (Unity does not run here): game objects and their components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		// A prefab template read by Resources.Load: not in the scene, its components never wake.
		internal bool isAsset;
		internal bool keepOnLoad;
		Transform trans;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			trans = new Transform();
			trans.go = this;
			components.Add(trans);
			if (!asset) Engine.Register(this);
		}

		public Transform transform => trans;
		public GameObject gameObject => this;
		/// <summary>
		/// Any int is kept as the layer here; Unity accepts only 0 to 31 and logs an error
		/// otherwise.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when the tag is not defined in its
		/// tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy => !destroyed && !InAsset && ActiveInTree;
		// Active along the parent chain, also inside a prefab template.
		bool ActiveInTree => activeSelfValue && (trans.parent == null || trans.parent.gameObject.ActiveInTree);
		internal bool InAsset => isAsset || (trans.parent != null && trans.parent.gameObject.InAsset);

		public AudioSource audio => GetComponent<AudioSource>();
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			if (was && !activeInHierarchy) Engine.Deactivate(this);
			else if (!was && activeInHierarchy) Engine.Activate(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(string className) => AddComponent(Engine.FindType(className) ?? throw new ArgumentException("no component class " + className));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
		public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

		IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !ActiveInTree) yield break;
			yield return this;
			foreach (Transform t in trans.children.ToArray())
				foreach (GameObject g in t.gameObject.Tree(includeInactive)) yield return g;
		}
		// Unity returns the object's own components even when it is inactive, for GetComponentInChildren on itself.
		IEnumerable<T> InChildren<T>(Type type, bool includeInactive) =>
			Tree(includeInactive).SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).Cast<T>();

		public Component GetComponentInChildren(Type type) => InChildren<Component>(type, false).FirstOrDefault();
		public Component GetComponentInChildren(Type type, bool includeInactive) => InChildren<Component>(type, includeInactive).FirstOrDefault();
		public T GetComponentInChildren<T>() => InChildren<T>(typeof(T), false).FirstOrDefault();
		public T GetComponentInChildren<T>(bool includeInactive) => InChildren<T>(typeof(T), includeInactive).FirstOrDefault();
		public Component[] GetComponentsInChildren(Type type) => InChildren<Component>(type, false).ToArray();
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) => InChildren<Component>(type, includeInactive).ToArray();
		public T[] GetComponentsInChildren<T>() => InChildren<T>(typeof(T), false).ToArray();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => InChildren<T>(typeof(T), includeInactive).ToArray();

		public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			var list = new List<T>();
			for (Transform t = trans; t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
			return list.ToArray();
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, object value) => BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (GameObject g in Tree(false).ToList()) any |= Engine.Send(g, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		// A path with '/' walks from a root object; a plain name matches any active object.
		public static GameObject Find(string name)
		{
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			if (slash < 0) return Engine.SceneGameObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
			foreach (GameObject root in Engine.Roots())
			{
				if (root.name != path.Substring(0, slash) || !root.activeInHierarchy) continue;
				Transform t = root.transform.Find(path.Substring(slash + 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
	}
}
