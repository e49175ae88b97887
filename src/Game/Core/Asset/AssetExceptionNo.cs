/*
 * Integer error numbers for asset loading and download; none is 0, and after 9 the values jump to
 * 16, leaving 10 to 15 unnamed, so a new code must avoid 1 to 9 and 16 to 18.
 */
namespace Game.Core.Asset
{
    public static class AssetExceptionNo
    {
        public const int LOAD_OBJECT_TIMEOUT = 1;
        public const int LOAD_OBJECT_ERROR = 2;
        public const int LOAD_OBJECT_NOT_EXIST = 3;
        public const int LOAD_OBJECT_NAME_NOT_MATCH = 4;
        public const int LOAD_OBJECT_NOT_IN_BUNDLE = 5;
        public const int DOWNLOAD_FILE_TIMEOUT = 6;
        public const int DOWNLOAD_FILE_ERROR = 7;
        public const int DOWNLOAD_FILE_FAILURE = 8;
        public const int DOWNLOAD_ABD_TIMEOUT = 9;
        public const int DOWNLOAD_ABD_ERROR = 16;
        public const int DOWNLOAD_HOLDER_TIMEOUT = 17;
        public const int DOWNLOAD_HOLDER_ERROR = 18;
    }
}
