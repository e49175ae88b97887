/*
 * Runs user-supplied task functions in groups ordered by an integer priority, and then fires one
 * completion callback. Tasks are added first, and ExecuteAll then starts every task of the lowest
 * priority at once. The next group starts only after every task in the current group has called
 * Done on its TaskHandle. One TaskAggregatorProgress object is shared by the aggregator, every
 * Task and every handle, and it holds the counters that decide when each stage ends. An aggregator
 * runs once: after ExecuteAll it accepts no more tasks and cannot be run again.
 */
using System.Collections;
using System.Collections.Generic;
using TitanUtil;

namespace Game.Core.Common {
	public sealed class TaskAggregator {
		private TaskAggregatorProgress _progress;
		/// <summary>
		/// Keys are kept in ascending order by TaskPriorityComparer, so lower numbers run first.
		/// </summary>
		private SortedDictionary<int, HashSet<Task>> _priorityTasks;
		/// <summary>
		/// Holds the priorities still waiting to run, copied from the keys when ExecuteAll starts.
		/// </summary>
		private Queue _priorityQueue;
		private CbExecuteAllTasks _cb;
		private object[] _cbArgs;

		public TaskAggregator() {
			_progress = new TaskAggregatorProgress();
			_priorityTasks = new SortedDictionary<int, HashSet<Task>>(new TaskPriorityComparer());
			_priorityQueue = new Queue();
			_cb = null;
			_cbArgs = null;
			IsExecuting = false;
			IsExecuted = false;
		}

		public bool IsExecuting {
			get;
			private set;
		}

		public bool IsExecuted {
			get;
			private set;
		}

		/// <summary>
		/// Each call creates a new Task object, so adding the same function twice runs it twice.
		/// </summary>
		public void AddTaskToExecute(TaskFunc func, int priority, params object[] args) {
			if (IsExecuting || IsExecuted) {
				return;
			}

			if (!_priorityTasks.ContainsKey(priority)) {
				_priorityTasks[priority] = new HashSet<Task>();
			}
			_priorityTasks[priority].Add(new Task(_progress, func, args));
			_progress.NumTaskToExecute++;
		}

		public void ExecuteAll(CbExecuteAllTasks cb, params object[] args) {
			if (IsExecuting || IsExecuted) {
				return;
			}

			IsExecuting = true;
			_cb = cb;
			_cbArgs = args;
			// With no tasks, IsAllDone holds at 0 of 0, and the callback runs before ExecuteAll
			// returns.
			if (_progress.NumTaskToExecute == 0) {
				OnAllTasksExecuted();
				return;
			}

			foreach (int priority in _priorityTasks.Keys) {
				_priorityQueue.Enqueue(priority);
			}

			ExecuteNextPriority();
		}

		private void ExecuteNextPriority() {
			if (_priorityQueue.Count == 0) {
				return;
			}

			int priority = (int)_priorityQueue.Dequeue();
			HashSet<Task> tasks = _priorityTasks[priority];

			// The counters are set before any task starts, so a task that calls Done inside its
			// own function is counted correctly.
			_progress.NumTaskToExecuteAtCurrPriority = tasks.Count;
			_progress.NumTaskExecutedAtCurrPriority = 0;
			foreach (Task task in tasks) {
				// The handler is registered before Execute so that a task that completes
				// synchronously still reports back.
				task.RegisterTaskEventHandler(OnTaskExecuted);
				task.Execute();
			}
		}

		private void OnTaskExecuted(Task task) {
			if (!IsExecuting || IsExecuted) {
				return;
			}

			_progress.NumTaskExecutedAtCurrPriority++;
			_progress.NumTaskExecuted++;

			// The next group is started before the all-done check. For example, with two tasks at
			// priority 1 and one at priority 5, the second Done at priority 1 starts priority 5,
			// and its Done brings the count to 3 of 3, which fires the callback.
			if (_progress.IsCurrPriorityDone()) {
				ExecuteNextPriority();
			}

			if (_progress.IsAllDone()) {
				OnAllTasksExecuted();
			}
		}

		private void OnAllTasksExecuted() {
			if (!IsExecuting || IsExecuted) {
				return;
			}
			if (!_progress.IsAllDone()) {
				return;
			}

			IsExecuting = false;
			IsExecuted = true;
			if (_cb == null) {
				return;
			}

			// The state is already marked executed, so an exception from the callback is logged
			// and not rethrown.
			try {
				_cb(_cbArgs);
			} catch (System.Exception e) {
				Log.Error("Failed to invoke user callback: {0}", e.ToString());
			}
		}

		private class TaskPriorityComparer : IComparer<int> {
			public TaskPriorityComparer() {
			}

			public int Compare(int x, int y) {
				if (x < y) {
					return -1;
				}
				if (x > y) {
					return 1;
				}
				return 0;
			}
		}

		public sealed class TaskAggregatorProgress {
			public TaskAggregatorProgress() {
				NumTaskToExecuteAtCurrPriority = 0;
				NumTaskExecutedAtCurrPriority = 0;
				NumTaskToExecute = 0;
				NumTaskExecuted = 0;
			}

			public int NumTaskToExecuteAtCurrPriority {
				get;
				set;
			}
			public int NumTaskExecutedAtCurrPriority {
				get;
				set;
			}
			public int NumTaskToExecute {
				get;
				set;
			}
			public int NumTaskExecuted {
				get;
				set;
			}

			/// <summary>
			/// Fraction of all tasks finished, for example 3 of 4 gives 0.75; with no tasks it
			/// reports 1.
			/// </summary>
			public float Progress {
				get {
					if (NumTaskToExecute > 0) {
						return (float)NumTaskExecuted / NumTaskToExecute;
					}
					return 1.0f;
				}
			}

			public bool IsCurrPriorityDone() {
				return NumTaskExecutedAtCurrPriority == NumTaskToExecuteAtCurrPriority;
			}

			public bool IsAllDone() {
				return NumTaskExecuted == NumTaskToExecute;
			}
		}

		public sealed class Task {
			public delegate void TaskEventHandler(Task task);

			private TaskHandle _handle;

			public Task(TaskAggregatorProgress aggregatorProgress, TaskFunc func, params object[] args) {
				_handle = new TaskHandle(this);
				AggregatorProgress = aggregatorProgress;
				Func = func;
				Args = args;
				State = TaskState.NotExecuted;
			}

			private event TaskEventHandler TaskEvent;

			public TaskAggregatorProgress AggregatorProgress {
				get;
				private set;
			}
			public TaskFunc Func {
				get;
				private set;
			}
			public object[] Args {
				get;
				private set;
			}
			public TaskState State {
				get;
				private set;
			}

			/// <summary>
			/// Only a task that has not yet run starts; repeated calls are ignored.
			/// </summary>
			public void Execute() {
				if (State != TaskState.NotExecuted) {
					return;
				}

				State = TaskState.Executing;
				Func(_handle, Args);
			}

			/// <summary>
			/// Only a running task can finish, so a second Done does not count the same task twice.
			/// </summary>
			public void Done() {
				if (State != TaskState.Executing) {
					return;
				}

				State = TaskState.Executed;
				TaskEvent(this);
			}

			public void RegisterTaskEventHandler(TaskEventHandler handler) {
				TaskEvent += handler;
			}

			public void DeregisterTaskEventHandler(TaskEventHandler handler) {
				TaskEvent -= handler;
			}
		}

		public delegate void CbExecuteAllTasks(params object[] args);
		/// <summary>
		/// The function must call Done on the handle at some point, or its group and the whole
		/// aggregator never complete.
		/// </summary>
		public delegate void TaskFunc(TaskHandle handle, params object[] args);
	}
}
