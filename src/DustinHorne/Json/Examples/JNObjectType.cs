/*
 * Two-member enum valued 0 and 1; an unassigned value reads as BaseClass.
 */
namespace DustinHorne.Json.Examples
{
    public enum JNObjectType
    {
        BaseClass = 0,
        SubClass = 1,
    }
}
