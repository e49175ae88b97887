/*
 * Returns the existing component of type T on the transform's GameObject, or adds one there when
 * none exists.
 */
using UnityEngine;

namespace Game.Core.Extension {
	public static class TransformExtension {
		public static T GetAddComponent<T>(this Transform t) where T : Component {
			T o = t.GetComponent<T>();
			if (o == null) {
				return t.gameObject.AddComponent<T>();
			}
			return o;
		}
	}
}
