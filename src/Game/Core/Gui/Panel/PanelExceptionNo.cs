using UnityEngine;

namespace Game.Core.Gui.Panel
{
  	// Activity of panel after panel loaded
    enum AfterPanelLoaded
    {
        /// <summary>
        /// 0 is the enum default, so a field that is never set means no action after loading.
        /// </summary>
        dontDo = 0,//default
        switchPanel ,
        activePanel
    }

  /// <summary>
  /// Panel codes 34-39 sit above the audio range 16-22; new codes should avoid both ranges.
  /// </summary>
  public static class PanelExceptionNo
  {
    //Ctrl with DI Exception
    public const int CTRL_INITIATE_FAILED = 34;

    //Ctrl with GetPanelBase Exception
    public const int CTRL_GET_PANEL_BASE_FAILED = 35;

    //for internal use
    public const int INTERNAL_UNHANDLED_ERROR = 36;
    public const int INTERNAL_ASSET_ERROR = 37;
    public const int BUILDER_ASYNC_OP_TIMEOUT = 38;
    public const int BUILDER_ASYNC_OP_ERROR = 39;
  }

}
