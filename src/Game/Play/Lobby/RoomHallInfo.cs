/*
 * A single lobby room-hall code, fixed at the value 9.
 */
namespace Game.Play.Lobby
{
    public enum RoomHallInfo
    {
        SID_HALL_GET_ROOM_SYS_INFO = 9
    }
}
