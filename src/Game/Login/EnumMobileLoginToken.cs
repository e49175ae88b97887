namespace Game.Login
{
  /// <summary>
  /// Keys of the front end login parameters.
  /// </summary>
  public enum EnumMobileLoginToken
  {
    token,
    languagelocale,
    mobile,
    game_client_version
  }
}
