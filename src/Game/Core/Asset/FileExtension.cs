/*
 * String constants for file extensions, each starting with a dot so it appends straight to a base
 * name: "a" + prefab gives "a.prefab".
 */
namespace Game.Core.Asset
{
    public static class FileExtension
    {
        public const string abd = ".unity3d";
        public const string abi = ".abi";
        public const string anim = ".anim";
        /// <summary>
        /// Upper case unlike the rest; string.EndsWith is case-sensitive by default, so
        /// "m.fbx".EndsWith(fbx) is false.
        /// </summary>
        public const string fbx = ".FBX";
        public const string prefab = ".prefab";
        public const string asset = ".asset";
        public const string png = ".png";
        public const string json = ".json";
        public const string mat = ".mat";
        public const string ogg = ".ogg";
        public const string wav = ".wav";
        public const string txt = ".txt";
        public const string controller = ".controller";
        public const string mp3 = ".mp3";
    }
}
