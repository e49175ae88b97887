namespace Game.Login
{
  /// <summary>
  /// 對外登入列舉
  /// </summary>
  public static class FrontendLoginDefine
  {
    /// <summary>
    /// 請求token
    /// </summary>
    public const int GET_TOKEN_REQ = 2;

    /// <summary>
    /// 請求token回應
    /// </summary>
    public const int GET_TOKEN_REP = 3;

    /// <summary>
    /// 登入請求
    /// </summary>
    public const int LOGIN_REQ = 4;

    /// <summary>
    /// 請入請求回應
    /// </summary>
    public const int LOGIN_REP = 5;
  }
}
