/*
 * Holds the default heartbeat interval for session code, as a float.
 */
namespace Game.Play.Session
{
    public static class SessionDefine
    {
        public const float DEFAULT_HEARTBEAT_IVAL = 3.1f;
    }
}
