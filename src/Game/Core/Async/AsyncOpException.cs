/*
 * Maps async-operation error numbers to messages. Number 2 puts its first argument into the
 * message, and any unknown number gives an empty message.
 */
using Game.Core.Common;

namespace Game.Core.Async {
    /// <summary>
    /// 异步操作异常类
    /// </summary>
    public sealed class AsyncOpException : ExceptionBase
    {
        public AsyncOpException(int no, params object[] args) : base(no, args)
        {}

        protected override string ToMessage(int no, params object[] args) {
            switch (no) {
                case 1:
                    return "Failed to generate an unique ID";
                case 2:
                    // Needs at least one argument; AsyncOpBase passes the caught exception's text.
                    return string.Format("Failed to execute async operation: {0}",args[0]);
                case 3:
                    return "Too many async operations in managed pool";
                case 4:
                    return "Async operation timeout";
            }
            return string.Empty;
        }
    }
    
}  
