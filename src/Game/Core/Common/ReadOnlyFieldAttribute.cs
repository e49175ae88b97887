/*
 * Unity PropertyAttribute with no members; it only marks a field for any code that looks for it.
 */
using UnityEngine;

namespace Game.Core.Common
{
    public class ReadOnlyFieldAttribute : PropertyAttribute
    {
    }
}
