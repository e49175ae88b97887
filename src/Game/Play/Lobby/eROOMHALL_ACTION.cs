/*
 * One lobby room-hall action code, whose request value is fixed at 1.
 */
namespace Game.Play.Lobby
{
    public enum eROOMHALL_ACTION
    {
        SID_ROOM_HALL_INFO_REQ = 1
    }
}
