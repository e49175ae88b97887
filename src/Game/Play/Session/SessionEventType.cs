/*
 * Numbers session events from 1 to 4: disconnect is 1, login 2, logout 3 and heartbeat 4.
 */
namespace Game.Play.Session
{
    public static class SessionEventType
    {
        public const int SESSION_DISCONNECTED = 1;
        public const int SESSION_HEARTBEART = 4;
        public const int SESSION_LOGGED_IN = 2;
        public const int SESSION_LOGGED_OUT = 3;
    }
}
