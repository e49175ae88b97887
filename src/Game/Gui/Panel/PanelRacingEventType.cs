namespace Game.Gui.Panel
{
  /// <summary>
  /// 事件類型
  /// </summary>
  public static class PanelRacingEventType
  {
    /// <summary>
    /// 點擊RECONNECT Button
    /// </summary>
    public const int CLICK_RECONNECT_BUTTON = 1;
  }
}
