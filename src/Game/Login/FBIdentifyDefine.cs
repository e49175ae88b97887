/*
 * String identifiers that separate FB binding from FB login: fb_bind and fb_login.
 */
namespace Game.Login
{
  /// <summary>
  /// FB辨識定義，唯讀
  /// </summary>
  public static class FBIdentifyDefine
  {
    public const string FB_BIND = "fb_bind";
    public const string FB_LONGIN = "fb_login";
  }
}
