/*
 * Three string constants; being const, their text is copied into each calling assembly at compile
 * time, so changing one needs callers rebuilt.
 */
namespace Edit.Build
{
    public static class DebugObjectNameDefine
    {
        public const string FpsCounter = "Advanced FPS Counter";
        public const string CUDLRServer = "CUDLR Server";
        public const string TitanConsole = "TitanConsole";
    }
}
