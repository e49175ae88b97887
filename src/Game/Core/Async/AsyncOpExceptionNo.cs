/*
 * Error numbers 1 to 4 for async operations; none uses 0.
 */
using Game.Core.Common;

namespace Game.Core.Async
{
    public static class AsyncOpExceptionNo
    {
        public const int GENERATE_ID_ERROR = 1;
        public const int EXECUTE_OP_ERROR = 2;
        public const int TOO_MANY_OPS = 3;
        public const int OP_TIMEOUT = 4;
    }
}
