namespace Game.Gui.Panel
{
    /// <summary>
    /// Values of PlayerInfo.PhotoNum: 0 none chosen yet, 1 the Facebook picture, 2 and up a head
    /// sprite.
    /// </summary>
    public enum PhotoType
    {
        Default = 0,
        FBPic = 1,
        FastPic = 2,
    }
}
