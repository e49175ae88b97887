namespace Game.Login
{
  /// <summary>
  /// 登入相關的行為常數
  /// </summary>
  public static class LoginAction
  {
    /// <summary>
    /// 設定遊戲暱稱
    /// </summary>
    public const int SET_NICK_NAME = 1;

    /// <summary>
    /// 開新角色
    /// </summary>
    public const int NEW_CHAR_PROC = 31;

    /// <summary>
    /// 進入大廳
    /// </summary>
    public const int ENTER_LOBBY_PROC = 5;
  }
}
