/*
 * Names six JSON value kinds numbered 0 to 5; default(JSONValueType) is String, since String holds
 * 0.
 */
namespace Boomlagoon.JSON
{
    public enum JSONValueType
    {
        String = 0,
        Number = 1,
        Object = 2,
        Array = 3,
        Boolean = 4,
        Null = 5,
    }
}
