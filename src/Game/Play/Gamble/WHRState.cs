namespace Game.Play.Gamble
{
  /// <summary>
  /// 大馬賽 賽馬狀態
  /// </summary>
  public enum WHRState
  {
    /// <summary>
    /// 關閉
    /// </summary>
    Close = 0,
    /// <summary>
    /// 等待時間後開門中
    /// </summary>
    Wait_to_Open = 1,
    /// <summary>
    /// 開門 可以下注
    /// </summary>
    Open = 2,
    Prepare = 3,
  }
}
