namespace Game.Scene
{
    /// <summary>
    /// Sections of InternalMsgDefine.Msg.
    /// </summary>
    public enum Loc
    {
        Loc_Prelogin,
    }
}
