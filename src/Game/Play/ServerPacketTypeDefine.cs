namespace Game.Play
{
    /// <summary>
    /// Sub-types of the time-reward reply (the gamble replies' first byte 4 or 5).
    /// </summary>
    public static class ServerPacketTypeDefine
    {
        public const int S_A_PLAYER_TIME_REWARD = 4;
        public const int PLAYER_TIME_REARD_CAN_NOT_GET = 5;
    }
}
