namespace Game.Net.Gamble
{
    /// <summary>
    /// Type byte of the gamble packets (NetSendCmd.CMD_PLAYER_GAMBLE and CMD_PLAYER_GAMBLE_EX).
    /// </summary>
    public enum ProtoGamePacketType
    {
        GameStart,
        BetMulit
    }
}
