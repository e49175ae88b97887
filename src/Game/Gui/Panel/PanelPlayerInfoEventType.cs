using UnityEngine;

namespace Game.Gui.Panel
{
  /// <summary>
  /// 事件類型
  /// </summary>
  public static class PanelPlayerInfoEventType
  {
    /// <summary>
    /// 點選FB 綁定按鈕
    /// </summary>
    public const int CLICK_FB_BIND = 1;
  }
}
