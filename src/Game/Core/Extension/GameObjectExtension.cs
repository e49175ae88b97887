/*
 * Returns the GameObject's existing component of type T, or adds a new one when none exists.
 */
using UnityEngine;

namespace Game.Core.Extension {
	public static class GameObjectExtension {
		public static T GetAddComponent<T>(this GameObject go) where T : Component {
			T o = go.GetComponent<T>();
			if (o == null) {
				return go.AddComponent<T>();
			}
			return o;
		}
	}
}
