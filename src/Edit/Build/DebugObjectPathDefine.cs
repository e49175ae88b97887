/*
 * Four folder path constants, each ending in a slash so a file name appends directly, e.g.
 * OutputPath + "x.prefab".
 */
namespace Edit.Build
{
    public static class DebugObjectPathDefine
    {
        public const string FpsCounterPath = "Assets/Addons/AdvancedFPSCounter/Prefabs/";
        public const string CUDLRServerPath = "Assets/Addons/CUDLR/Examples/";
        public const string TitanConsolePath = "Assets/Addons/TitanConsole/";
        public const string OutputPath = "Assets/Resources/DebugObject/";
    }
}
