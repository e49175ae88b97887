using UnityEngine;

namespace Game.Play.Info
{
  /// <summary>
  /// 0 means success here, so any nonzero value is a failure.
  /// </summary>
  public static class PlayerFacebookBindDefine
  {
    /// <summary>
    /// 綁定成功
    /// </summary>
    public const int BIND_SUCCESS = 0;

    /// <summary>
    /// 綁定失敗
    /// </summary>
    public const int BIND_FAILURE = 1;

  }
}
