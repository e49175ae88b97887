/**
 * 榜棋盃
 **/
class DefTournament
{
    /// <summary>
    /// Zero means the tournament is closed and one means it is open.
    /// </summary>
    public const int TOURNAMENT_ACT_CLOSE = 0;  //不開
    public const int TOURNAMENT_ACT_OPEN = 1;   //開盃
}
