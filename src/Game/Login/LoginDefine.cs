namespace Game.Login
{
  /// <summary>
  /// Login網路請求常數類別
  /// </summary>
  public static class LoginDefineSend
  {
    /// <summary>
    /// 編輯名稱
    /// </summary>
    public const int LOGIN_TYPE_EDIT_USERNAME = 2;

    /// <summary>
    /// 前端登入
    /// </summary>
    public const int LOGIN_TYPE_FRONTEND = 4;


    /// <summary>
    /// Send and receive codes pair up by adding one: 2 to 3, 4 to 5, 6 to 7, 10 to 11, 100 to 101.
    /// </summary>
    public const int LOGIN_TYPE_FB = 6;


    public const int LOGIN_TYPE_GID = 10;


    public const int LOGIN_TYPE_FB_BIND = 100;
  }

  /// <summary>
  /// Login回應常數類別
  /// </summary>
  public static class LoginDefineRecvd
  {
    /// <summary>
    /// 編輯名稱
    /// </summary>
    public const int LOGIN_TYPE_EDIT_USERNAME = 3;

    /// <summary>
    /// 前端登入
    /// </summary>
    public const int LOGIN_TYPE_FRONTEND = 5;

    /// <summary>
    /// Each receive code is the matching send code plus one; changing one side means changing the
    /// other.
    /// </summary>
    public const int LOGIN_TYPE_FB = 7;

    public const int LOGIN_TYPE_GID = 11;

    public const int LOGIN_TYPE_FB_BIND = 101;
  }

  /// <summary>
  /// 客戶端用登入模式
  /// </summary>
  public static class LoginDefineType
  {
    /// <summary>
    /// 編輯名稱
    /// </summary>
    public const int LOGIN_TYPE_EDIT_USERNAME = 1;

    /// <summary>
    /// 前端登入
    /// </summary>
    public const int LOGIN_TYPE_FRONTEND = 2;

    /// <summary>
    /// The client-side mode numbering is separate from the wire codes: Facebook is 0 here but 6
    /// when sent.
    /// </summary>
    public const int LOGIN_TYPE_FB = 0;


    public const int LOGIN_TYPE_FB_BIND = 100;
  }
}
