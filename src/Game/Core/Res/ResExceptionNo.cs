namespace Game.Core.Res
{
  /// <summary>
  /// Each async failure kind (timeout, error, abort) has its own code, so handlers can tell them
  /// apart.
  /// </summary>
  public static class ResExceptionNo
  {
    //async op with timeout Exception
    public const int ASYNC_OP_TIMEOUT = 1;

    //async op with error Exception
    public const int ASYNC_OP_ERROR = 2;

    //async op aborted Exception
    public const int ASYNC_OP_ABORT = 3;

    //resource error Exception
    public const int ASSET_LOAD_ERROR = 4;

    //resource builder error Exception
    public const int RESOURCE_BUILD_ERROR = 5;

    //resource cast error
    public const int RESOURCE_CAST_ERROR = 6;
  }
}
