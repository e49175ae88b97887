namespace Game.Login
{
  /// <summary>
  /// Login狀態異常常數控管
  /// </summary>
  public static class LoginExceptionNo
  {
    /// <summary>
    /// 暱稱無法設定
    /// </summary>
    public const int NICK_NAME_FAIL = 1;

    /// <summary>
    /// 進入遊戲的Proc失敗
    /// </summary>
    public const int ENTER_PROC_FAIL = 2;
  }
}
