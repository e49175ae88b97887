/*
 * Records, for each Unity object, a list of the distinct objects it depends on, and lets callers
 * walk all recorded pairs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Core.DependencyUtil {
	public class ObjectsDependency {
		private Dictionary<UnityEngine.Object, List<UnityEngine.Object>> _objToObjects;
		
		public ObjectsDependency() {
			_objToObjects = new Dictionary<UnityEngine.Object, List<UnityEngine.Object>>();
		}

		public void AddDependency(UnityEngine.Object po, UnityEngine.Object o) {
			if (!_objToObjects.ContainsKey(po)) {
				_objToObjects[po] = new List<UnityEngine.Object>();
			}
			// The linear Contains check keeps each dependency only once per owner.
			if (!_objToObjects[po].Contains(o)) {
				_objToObjects[po].Add(o);
			}
		}

		/// <summary>
		/// Yields each entry as a boxed KeyValuePair of owner and dependency list, in dictionary
		/// order; adding dependencies while enumerating invalidates the enumerator.
		/// </summary>
		public System.Collections.IEnumerable GetDependencyEnumerator() {
			var it = _objToObjects.GetEnumerator();
			while (it.MoveNext()) {
				yield return it.Current;
			}
		}
	}
}
