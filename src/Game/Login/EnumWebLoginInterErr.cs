namespace Game.Login
{
  /// <summary>
  /// Web login acks as codes.
  /// </summary>
  public enum EnumWebLoginInterErr
  {
    ok,
    update,
    maint,
    encrypt_error,
    bind_error
  }
}
