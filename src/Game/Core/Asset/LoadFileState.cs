/*
 * Two internal enums numbered from 0: four load states and four file kinds.
 */
namespace Game.Core.Asset
{
    internal enum LoadFileState
    {
        Init,
        DoLoad,
        DoAbdDownload,
        DoFileDownload
    }

    internal enum GetFileType
    {
       //若版控新增檔案種類,此列舉記得要同步修改
       obj = 0,
       texture,
       text,
       bytes

    }
}
