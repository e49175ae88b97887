// Part of the engine stand-in for Unity (Unity does not run here): the base of every engine object.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		readonly int id = ++lastId;
		string objName = "";
		internal bool destroyed;

		public string name
		{
			get => this is Component c && c.go != null ? c.go.name : objName;
			set { if (this is Component c && c.go != null) c.go.name = value; else objName = value; }
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() => id;

		static bool IsNull(Object o) => (object)o == null || o.destroyed;

		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode() => id;
		public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
		/// <summary>
		/// Marks the root of the object's hierarchy, so a child or its component keeps its whole
		/// tree; Unity applies this only to root objects and warns for any other.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) => Engine.Clone(original);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Engine.Clone(original);
			Transform t = o is Component c ? c.transform : (o as GameObject)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}

		public static Object[] FindObjectsOfType(Type type) => Engine.SceneObjects(type).ToArray();
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.SceneObjects(typeof(T)).Cast<T>().ToArray();
		public static Object FindObjectOfType(Type type) => Engine.SceneObjects(type).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
	}

	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
