/*
 * Four enums; APK_MODE and APK_BUNDLE_IDENTIFIER share names and values 0 to 2, so an int cast
 * between them keeps the name: IOS stays IOS.
 */
namespace Game.Conf
{
    public enum APK_DEV_MODE
    {
        Develop = 0,
        Release = 1,
    }

    public enum LoginType
    {
        ThroughEditorUsername = 0,
        ThroughFrontend = 1
    }

    public enum APK_MODE
    {
        GooglePlay = 0,
        MyCard = 1,
        IOS = 2,
    }

    public enum APK_BUNDLE_IDENTIFIER
    {
        GooglePlay = 0,
        MyCard = 1,
        IOS = 2,
    }



}
