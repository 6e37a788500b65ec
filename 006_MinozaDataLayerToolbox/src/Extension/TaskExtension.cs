/*
 * Blocks on a task for a bounded time and throws a plain Exception with the given message on
 * timeout, or disposes a task that finishes within its wait.
 */
using System;
using System.Threading.Tasks;

namespace Minoza.DataLayerToolbox.Extension
{
    public static class TaskExtension

    {
        public static TResult WaitFor<TResult>(this Task<TResult> task, TimeSpan timeout, string errorMessage)
        {
            // WaitAny returns 0 when the only task finishes in time and -1 on timeout; a faulted
            // task also counts as finished.
            bool taskCompleted = Task.WaitAny(new Task[] { task }, timeout) == 0;
            if (!taskCompleted)
            {
                throw new Exception(errorMessage);
            }

            // GetResult rethrows a fault as the task's own exception, not as an
            // AggregateException.
            return task.GetAwaiter().GetResult();
        }

        public static void WaitFor(this Task task, TimeSpan timeout, string errorMessage)
        {
            bool taskCompleted = Task.WaitAny(new Task[] { task }, timeout) == 0;
            if (!taskCompleted)
            {
                throw new Exception(errorMessage);
            }

            task.GetAwaiter().GetResult();
        }

        public static bool TryDispose(this Task task)
        {
            return task.TryDispose(TimeSpan.Zero);
        }

        public static bool TryDispose(this Task task, TimeSpan timeout)
        {
            // Task.Wait throws an AggregateException for a faulted or canceled task instead of
            // returning.
            bool taskCompleted = task.Wait(timeout);
            if (taskCompleted && task.IsCompleted)
            {
                task.Dispose();
            }

            return taskCompleted;
        }
    }
}
