/*
 * An IEnumerator, so Unity coroutines can yield it, that also exposes completion and an
 * ExceptionBase error.
 */
using Game.Core.Common;
using System.Collections;

namespace Game.Core.Async
{
    public interface IAsyncOpYieldable : IEnumerator
    {
        bool IsDone { get; }
        ExceptionBase Error { get; }
    }
}
