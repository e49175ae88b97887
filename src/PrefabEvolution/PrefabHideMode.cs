/*
 * Open is 0, so an unassigned field of this type means Open.
 */
namespace PrefabEvolution
{
    public enum PrefabHideMode
    {
        Open = 0,
        Closed = 1
    }
}
