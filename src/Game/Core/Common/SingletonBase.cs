/*
 * Gives each subclass type one global instance. The first read of Instance finds an existing
 * component of type T in the scene, or else creates a new GameObject named after the type. It then
 * marks that object to survive scene loads.
 */
using UnityEngine;

namespace Game.Core.Common {
	public abstract class SingletonBase<T> : MonoBehaviour where T : MonoBehaviour {
		protected SingletonBase() {
		}

		private static T _instance = null;

		public static T Instance {
			get {
				if (_instance == null) {
					_instance = FindObjectOfType(typeof(T)) as T;
					if (_instance == null) {
						// Initialize with the same name of the class type.
						_instance = new GameObject ().AddComponent<T>();  
						_instance.name = typeof(T).Name;				
					}
					DontDestroyOnLoad (_instance.gameObject);
				}

				return _instance;
			}
		}

		/// <summary>
		/// Reads Instance only so that the instance gets created.
		/// </summary>
		public static void Touch() {
			T o = Instance;
		}
	}
}
