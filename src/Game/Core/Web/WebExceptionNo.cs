/*
 * Holds the web error codes 1 to 11, each value used once, and an ENV enum whose only member is
 * Inside = 1.
 */
namespace Game.Core.Web
{
  /// <summary>
  /// Declared without an access modifier, so the enum is internal to its assembly.
  /// </summary>
  enum ENV
  {
    Inside = 1
  }

  public static class WebExceptionNo
  {
    public const int LoadFailure = 1;
    public const int Conn2SvrByFrontendFail = 2;
    public const int ConnTimeOut = 3;
    public const int ConnFail = 4;
    public const int FrontendGetTokenFailure = 5;
    public const int Conn2SvrByAccFail = 6;
    public const int FacebookLoginFailure = 7;
    public const int Conn2SvrByFBFail = 8;
    public const int GIDCheckError = 9;
    public const int ServerMaintenance = 10;
    public const int AppVersionToOld = 11;
  }
}
