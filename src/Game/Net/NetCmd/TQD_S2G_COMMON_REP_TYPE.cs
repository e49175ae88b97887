namespace Game.Net.NetCmd
{
    /// <summary>
    /// First byte of the gamble replies (PRT_PLAYER_GAMBLE and its siblings): the sub-message.
    /// </summary>
    public enum TQD_S2G_COMMON_REP_TYPE
    {
        DS2GCRT_SYNC_REWARDMAXTIME = 1,
        DS2GCRT_ENTER_GAMBLE_LOBBY_ACK = 2,
        DS2GCRT_SYNC_MAILDATA = 3,
        DS2GCRT_TOGO_REWARD_ACK = Game.Play.ServerPacketTypeDefine.S_A_PLAYER_TIME_REWARD,
        DS2GCRT_FILL_SPECIAL_REWARD_ACK = Game.Play.ServerPacketTypeDefine.PLAYER_TIME_REARD_CAN_NOT_GET,
        DS2GCRT_GET_JACKPOT_AND_RANK_ACK = 6,
        DS2GCRT_GET_PLAYER_INFO = 11,
    }
}
