/*
 * Collects coroutines by integer priority and runs them as a single coroutine. Priority groups run
 * in ascending order, and the coroutines within a group advance together, one step per frame,
 * until all have finished. Progress reports the fraction finished. Coroutines must be added before
 * ExecuteAll starts, and an aggregator runs only once.
 */
using System.Collections;
using System.Collections.Generic;

namespace Game.Core.Common
{
    public sealed class CoroutineAggregator
    {
        public bool IsExecuting { get; private set; }
        public bool IsExecuted { get; private set; }
        /// <summary>
        /// Finished divided by added, or 1 when nothing was added. For example, 3 added with 1
        /// finished gives 0.333.
        /// </summary>
        public float Progress
        {
            get
            {
                if (NumCoroutineToExecute > 0)
                {
                    return (float)NumCoroutineExecuted / (float)NumCoroutineToExecute;
                }
                return 1f;
            }
        }
        public int NumCoroutineToExecute { get; private set; }
        public int NumCoroutineExecuted { get; private set; }

        public CoroutineAggregator()
        {
            _priorityCoroutines = new SortedDictionary<int, List<IEnumerator>>(new CoroutinePriorityComparer());
            NumCoroutineToExecute = 0;
            NumCoroutineExecuted = 0;
        }

        /// <summary>
        /// Ignored once execution has started or finished. A null coroutine still counts toward
        /// NumCoroutineToExecute, but it is skipped at run time and never counted as finished.
        /// </summary>
        public void AddCoroutine(IEnumerator coroutine, int priority = 0)
        {
            if (IsExecuting || IsExecuted)
            {
                return;
            }

            if (!_priorityCoroutines.ContainsKey(priority))
            {
                _priorityCoroutines[priority] = new List<IEnumerator>();
            }
            _priorityCoroutines[priority].Add(coroutine);

            ++NumCoroutineToExecute;
        }

        public IEnumerator ExecuteAll()
        {
            if (IsExecuting || IsExecuted)
            {
                yield break;
            }

            IsExecuting = true;
            // Groups come in ascending priority order. A group with no waiting coroutines ends
            // without yielding, so the next group starts in the same frame.
            foreach (List<IEnumerator> coroutines in _priorityCoroutines.Values)
            {
                while (true)
                {
                    bool needToWait = false;
                    for (int i = 0; i < coroutines.Count; ++i)
                    {
                        if (coroutines[i] == null)
                            continue;

                        if (!coroutines[i].MoveNext())
                        {
                            coroutines[i] = null;
                            ++NumCoroutineExecuted;
                        }
                        else
                        {
                            // Values yielded by the inner coroutines are ignored; each coroutine
                            // just advances once per frame.
                            needToWait = true;
                        }
                    }

                    if (needToWait)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            IsExecuting = false;
            IsExecuted = true;
        }

        private SortedDictionary<int, List<IEnumerator>> _priorityCoroutines;

        private class CoroutinePriorityComparer : IComparer<int>
        {
            public int Compare(int x, int y)
            {
                if (x < y)
                {
                    return -1;
                }
                else if (x > y)
                {
                    return 1;
                }

                return 0;
            }
        }
    }

}
