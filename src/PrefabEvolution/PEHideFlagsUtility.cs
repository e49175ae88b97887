/*
 * Extension methods that set or clear bits in a Unity object's hideFlags while leaving the other
 * bits as they are.
 */
using UnityEngine;

namespace PrefabEvolution
{
    internal static class PEHideFlagsUtility
    {
        internal static void HideFlagsSet(this UnityEngine.Object obj, HideFlags flags, bool value)
        {
            // A true value ORs the flags in and a false value masks them out, so one call can
            // switch a flag either way.
            if (value)
                obj.AddHideFlags(flags);
            else
                obj.RemoveHideFlags(flags);
        }

        internal static void AddHideFlags(this UnityEngine.Object obj, HideFlags flags)
        {
            obj.hideFlags |= flags;
        }

        internal static void RemoveHideFlags(this UnityEngine.Object obj, HideFlags flags)
        {
            obj.hideFlags &= ~flags;
        }
    }
}
