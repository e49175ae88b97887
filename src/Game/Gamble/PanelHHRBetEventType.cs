namespace Game.Gamble
{
  /// <summary>
  /// These values match PanelBetEventType, 1 and 2.
  /// </summary>
  public static class PanelHHRBetEventType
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
