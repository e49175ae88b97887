/*
 * Tracks a task's progress, from NotExecuted (0) through Executing to Executed (2).
 */
namespace Game.Core.Common
{
  public enum TaskState
  {
    NotExecuted = 0,
    Executing = 1,
    Executed = 2,
  }
}
