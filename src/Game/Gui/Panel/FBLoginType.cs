namespace Game.Gui.Panel
{
    /// <summary>
    /// Byte sent with the bind-token request (CMD_GET_BIND_TOKEN).
    /// </summary>
    public enum FBLoginType
    {
        eReqToken = 0,
    }
}
