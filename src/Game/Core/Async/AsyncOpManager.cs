using System;
using System.Collections.Generic;
using UnityEngine;
using Game.Core.Common;

namespace Game.Core.Async
{
    /// <summary>
    /// Creates async ops with unique ids and keeps them until they are done; an op still running
    /// past its deadline is finished with OP_TIMEOUT and dropped.
    /// </summary>
    public class AsyncOpManager : SingletonBase<AsyncOpManager>
    {
        private Dictionary<ulong, AsyncOpBase> _ops = new Dictionary<ulong, AsyncOpBase>();
        private ulong _lastId;

        public T CreateManagedAsyncOp<T>(float timeout) where T : AsyncOpBase
        {
            ulong id = ++_lastId;
            T op = (T)Activator.CreateInstance(typeof(T), id, timeout);
            if (_ops.Count >= AsyncOpDefine.MAX_MANAGED_COUNT)
            {
                op.Done(new AsyncOpException(AsyncOpExceptionNo.TOO_MANY_OPS));
                return op;
            }

            _ops.Add(id, op);
            return op;
        }

        public bool HasManagedAsyncOp(ulong id)
        {
            return _ops.ContainsKey(id);
        }

        private void Update()
        {
            foreach (AsyncOpBase op in new List<AsyncOpBase>(_ops.Values))
            {
                if (!op.IsDone && Time.realtimeSinceStartup > op.Deadline)
                {
                    op.Done(new AsyncOpException(AsyncOpExceptionNo.OP_TIMEOUT));
                }
                if (op.IsDone)
                {
                    _ops.Remove(op.Id);
                }
            }
        }
    }
}
