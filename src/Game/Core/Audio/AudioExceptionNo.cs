namespace Game.Core.Audio
{
  /// <summary>
  /// Audio error codes use 1-2 and 16-22, while panel codes use 34-39, so codes from different
  /// modules stay distinct.
  /// </summary>
  public static class AudioExceptionNo
  {
    public const int NO_CLIP_TO_LOAD = 1;
    public const int NO_CLIP_LOADED = 2;

    public const int UNKNOWN_AUDIO_TYPE = 16;
    public const int ZERO_CLIP_TO_BUILD = 17;

    //Ctrl with DI Exception
    public const int CTRL_INITIATE_FAILED = 18;

    //async op with timeout Exception
    public const int BUILDER_ASYNC_OP_TIMEOUT = 19;

    //async op has error Exception
    public const int BUILDER_ASYNC_OP_ERROR = 20;

    //for internal use
    public const int INTERNAL_ASSET_ERROR = 21;
    public const int INTERNAL_UNHANDLED_ERROR = 22;
  }
}
