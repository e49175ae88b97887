namespace Game.Lobby
{
  /// <summary>
  /// Lobby例外控管
  /// </summary>
  public static class LobbyExceptionNo
  {
    /// <summary>
    /// Lobby例外控管描述
    /// </summary>
    public const int MAIN_LOBBY_FAIL = 1;
  }
}
