namespace Game.Core.Fx
{
  /// <summary>
  /// Fx codes run 1-5 and overlap the numbers used by Res and Config, so compare them only within
  /// the Fx module.
  /// </summary>
  public static class FxExceptionNo
  {
    //Ctrl with DI Exception
    public const int CTRL_INITIATE_FAILED = 1;

    //builder async op with timeout Exception
    public const int BUILDER_ASYNC_OP_TIMEOUT = 2;

    //builder async op has error Exception
    public const int BUILDER_ASYNC_OP_ERROR = 3;

    //for internal use
    public const int INTERNAL_ASSET_ERROR = 4;
    public const int INTERNAL_UNHANDLED_ERROR = 5;
  }
}
