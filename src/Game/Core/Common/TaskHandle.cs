/*
 * Read-only view of one task that is passed to its task function. It exposes the task's state and
 * the progress of the whole aggregator, and Done forwards to the task, which then notifies the
 * aggregator.
 */
namespace Game.Core.Common {
	public sealed class TaskHandle {
		private TaskAggregator.Task _rawTask;

		public TaskHandle(TaskAggregator.Task rawTask) {
			_rawTask = rawTask;
		}

		public TaskState State {
			get {
				return _rawTask.State;
			}
		}

		public int NumTaskToExecute {
			get {
				return _rawTask.AggregatorProgress.NumTaskToExecute;
			}
		}

		public int NumTaskExecuted {
			get {
				return _rawTask.AggregatorProgress.NumTaskExecuted;
			}
		}

		public float Progress {
			get {
				return _rawTask.AggregatorProgress.Progress;
			}
		}

		public void Done() {
			_rawTask.Done();
		}
	}
}
