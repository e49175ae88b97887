namespace Game.Scene
{
    /// <summary>
    /// Messages of the Loc_Prelogin section of InternalMsgDefine.Msg.
    /// </summary>
    public enum PreloginMsg
    {
        CheckNetworkFail,
        CheckPatchHostFail,
        DownLoadPatchInfoFail,
        AppVersionFail,
    }
}
