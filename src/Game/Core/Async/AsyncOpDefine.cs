/*
 * Two limits: a float default timeout of 120 and a managed count cap of 1024.
 */
using Game.Core.Common;

namespace Game.Core.Async
{
    public static class AsyncOpDefine
    {
        public const float DEFAULT_TIMEOUT = 120f;
        public const int MAX_MANAGED_COUNT = 1024;
    }
}
