namespace Game.Login
{
  /// <summary>
  /// Key of the reply id in the web replies.
  /// </summary>
  public static class ReplyID
  {
    public const string PROTOCOL = "replyID";
  }
}
