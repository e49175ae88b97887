/// <summary>
/// Scene name strings, each starting with an underscore. The three in-game scenes all begin with
/// _InGame, so a prefix test on _InGame matches all three.
/// </summary>
internal class DefSceneName
{
    public const string LOGIN = "_Login";
    public const string LOBBY = "_Lobby";
    public const string IN_GAME = "_InGame";
    public const string IN_GAME_MARIO = "_InGameMario";
    public const string IN_GAME_NINESQUARE = "_InGameNineSquare";
    public const string LOADING = "_Loading";
    public const string SIMPLE_NEW_CHAR = "_SimpleNewChar";
    public const string BLACKJACK = "_Blackjack";
}
