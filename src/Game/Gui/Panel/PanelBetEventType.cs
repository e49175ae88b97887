namespace Game.Gui.Panel
{
  /// <summary>
  /// 事件類型
  /// </summary>
  public static class PanelBetEventType
  {

    /// <summary>
    /// 點選返回大廳按鈕
    /// </summary>
    public const int CLICK_RETURN_LOBBY_BUTTON = 1;
    /// <summary>
    /// 點擊RECONNECT Button
    /// </summary>
    public const int CLICK_RECONNECT_BUTTON = 2;

  }
}
