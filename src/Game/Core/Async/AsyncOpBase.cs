/*
 * Base class for asynchronous operations that a coroutine can wait on as an IEnumerator.
 * Subclasses start work in OnExecute and advance in OnTick, finishing by calling Done with or
 * without an error. Iteration calls OnTick at most once per frame and stops once Done has been
 * called. An exception from either hook finishes the operation with error number 2.
 */
using System;
using System.Collections;

using UnityEngine;

using Game.Core.Async;
using Game.Core.Common;

namespace Game.Core.Async
{
    /// <summary>
    /// 异步操作纯虚类
    /// </summary>
    public abstract class AsyncOpBase : IEnumerator, IAsyncOpYieldable
    {
        public AsyncOpBase(ulong id, float timeout)
        {
            _lastTickTime = Time.time;
            _done = false;
            
            Id = id;
            // Uses unscaled real time, so the deadline passes even while scaled game time is
            // slowed or paused.
            Deadline = Time.realtimeSinceStartup + timeout;

            IsExecuted = false;
            
            InternalError = null;
        }
        
        public ulong Id { get; private set; }
        public float Deadline { get; private set; }

        /// <summary>
        /// 获取操作是否结束
        /// </summary>
        public bool IsDone
        {
            // Reading IsDone calls MoveNext, so it can run this frame's OnTick as a side effect.
            get { return !MoveNext(); }
        }

        /// <summary>
        /// 获取操作是否执行
        /// </summary>
        public bool IsExecuted { get; private set; }
        
        /// <summary>
        /// 异常访问
        /// </summary>
        public virtual ExceptionBase Error
        {
            get { return InternalError; }
        }

        protected AsyncOpException InternalError { get; private set; }
        

        public void Done(AsyncOpException error = null)
        {
            // Only the first call counts, so later calls cannot replace the first error.
            if (_done) return;

            _done = true;
            InternalError = error;
        }

        public void Execute(params object[] args)
        {
            if (_done) return;
            // Runs at most once and never after Done. IsExecuted is set even when OnExecute
            // throws.
            if (IsExecuted) return;

            try
            {
                OnExecute(args);
            }
            catch (Exception e)
            {
                Done(new AsyncOpException(2, e.ToString()));
            }

            IsExecuted = true;
        }
        
        protected virtual void OnExecute(params object[] args)
        {}

        protected virtual void OnTick()
        {}


        /// <summary>
        /// 获取当前操作对象
        /// </summary>
        public object Current
        {
            get { return null; }
        }
        
        /// <summary>
        /// 迭代
        /// </summary>
        /// <returns></returns>
        public bool MoveNext()
        {
            // Comparing with the frame's Time.time keeps OnTick to one call per frame, even when a
            // coroutine and IsDone both poll. Because the constructor stores the current
            // Time.time, no tick happens in the frame the operation is created.
            if (!_done && _lastTickTime != Time.time) // NOTICE : 确保每帧只Tick一次
            {
                _lastTickTime = Time.time;

                try
                {
                    OnTick();
                }
                catch (Exception e)
                {
                    Done(new AsyncOpException(2, e.ToString()));
                }
            }
            return !_done;
        }

        public void Reset()
        {
            // 此处暂不考虑，因为该迭代器非用于迭代容器。
        }

        private float _lastTickTime;
        private bool _done;
    }
}
