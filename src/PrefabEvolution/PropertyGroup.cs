/*
 * ExposedPropertyGroup remembers its expanded state per Id in a static dictionary, so the state
 * outlives the group object. GameObjectWrapper exposes a GameObject's own active flag as a
 * property.
 */
using System.Collections.Generic;
using UnityEngine;

using BindingFlags = System.Reflection.BindingFlags;

namespace PrefabEvolution
{
    [System.Serializable]
    public class ExposedPropertyGroup : BaseExposedData
    {
        private bool expandedLoaded = false;

        bool expanded = true;

        /// <summary>
        /// Shared by every group for as long as the static field lives; the key is the group's Id.
        /// </summary>
        public static Dictionary<int, bool> expandedDict = new Dictionary<int, bool>();

        public bool Expanded
        {
            get
            {
                // The dictionary is read once per object, on the first get; later gets return the
                // cached field.
                if (!expandedLoaded)
                {
                    // For an Id with no entry, TryGetValue writes false into expanded, so such a
                    // group reads as collapsed even though the field starts as true.
                    expandedDict.TryGetValue(Id, out expanded);
                    expandedLoaded = true;
                }

                return expanded;
            }
            set
            {
                // Setting the current value writes nothing, so no dictionary entry is created.
                if (value == expanded)
                    return;

                if (!expandedDict.ContainsKey(Id))
                    expandedDict.Add(Id, true);
                
                expandedDict[Id] = value;
                expanded = value;
            }
        }
    }

    public class GameObjectWrapper
    {
        public GameObject target;

        public GameObjectWrapper(GameObject target)
        {
            this.target = target;
        }

        public bool m_IsActive
        {
            // Reads activeSelf, the object's own flag, which ignores whether its parents are
            // active.
            get { return target.activeSelf; }
            set { target.SetActive(value); }
        }
    }
}
