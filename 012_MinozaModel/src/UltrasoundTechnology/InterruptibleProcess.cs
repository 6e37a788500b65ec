/*
 * Runs one named background action at a time on a long-running task, and serialises every launch
 * through one lock. A launch first keeps asking the playback command manager to cancel while the
 * previous task is pending or running. It then waits up to the timeout for that task to end,
 * starts the new task, and blocks until the task is running or done. Static state is shared with
 * the worker thread: the task, a running counter and the worker's managed thread id.
 * StartNewCommand checks that state before each start, and the worker resets it when it exits.
 * PlaybackCommandManager must be set before any launch.
 */
using Minoza.DataLayerToolbox.Tools;
using Minoza.Diagnostics;
using Minoza.Diagnostics.Model;
using Minoza.Model.Playback;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Minoza.Model.UltrasoundTechnology
{
    public static class InterruptibleProcess
    {
        #region Public Property

        /// <summary>
        /// Its Cancel method is the only means used here to interrupt a pending or running action.
        /// </summary>
        public static IPlaybackCommandManager PlaybackCommandManager { get; set; }

        #endregion

        #region == Private Constants AND Readonly Fields ========================================================
        /// <summary>
        /// This is int.MinValue, stored in _managedThreadId to mean that no worker thread currently
        /// holds the slot.
        /// </summary>
        private const int InvalidManagedThreadId = -2147483648;

        /// <summary>
        /// The same limit is used for waiting on a task to start, for waiting on it to finish, and
        /// for Task.Wait on the previous task.
        /// </summary>
        private static TimeSpan TimeoutDelay           = TimeSpan.FromMinutes(15.0);
        /// <summary>
        /// This is the polling interval for Util.WaitFor and the pause between retries of the
        /// cancel loop.
        /// </summary>
        private static TimeSpan SleepDelay             = TimeSpan.FromMilliseconds(25.0);

        /// <summary>
        /// Holds the last launched task. It is null before any launch and after
        /// WaitForCurrentCommandToFinish clears it. It is only read or replaced while _lock is
        /// held.
        /// </summary>
        private static Task<bool> _softProcessTask;
        private static readonly object _lock = new object();

        static InterruptibleProcess()
        {
            // Volatile.Write(ref T, T) = "Writes the specified value to the specified field. On systems that require it, inserts a memory barrier that prevents reorder"
            Volatile.Write(ref _managedThreadId, InvalidManagedThreadId);
            Volatile.Write(ref _running, 0L);
        }

        #endregion

        #region == Private Variables ============================================================================

        /// <summary>
        /// Counts workers between the increment in StartNewCommand and the decrement in the
        /// worker's finally block, so it is expected to be 0 or 1.
        /// </summary>
        private static long   _running;
        private static int    _managedThreadId;
        private static string _actionName;

        #endregion

        #region == Private Properties ===========================================================================

        /// <summary>"Reads the value of the specified field or property. On systems that require it, inserts a memory barrier that prevents the processor from reordering memory operations as follows:
        /// If a read or write appears after this method in the code, the processor cannot move it before this method." 
        /// The problem with this wonderful feature is that it is only supported on values of 32 bits and 64 bits.
        /// NOTE : try-finally is not required here, just to prevent stupid compiler warnings in VS2010
        /// </summary>
        private static long RunningCount
        {
            // Interlocked.Read makes the 64-bit read atomic even on 32-bit platforms, where a
            // plain long read could tear.
            get
            {
                try
                { return Interlocked.Read(ref _running); }
                finally { }
            }
        }

        /// <summary>ManagedThreadId accessor with possibility to give thread visibility for senders and receivers, see above documentation</summary>
        private static int ManagedThreadId
        {
            get
            {
                try
                { return Volatile.Read(ref _managedThreadId); }
                finally { }
            }
            set 
            {
                try
                { Volatile.Write(ref _managedThreadId, value); }
                finally { }
            }
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Throws ArgumentNullException when the manager or the action is null. Holding _lock makes
        /// concurrent callers queue, and each waits for the previous action to be cancelled or
        /// finished before its own starts.
        /// </summary>
        public static void LaunchSoftProcess(string name, Action action)
        {
            RequireNotNull(PlaybackCommandManager);
            RequireNotNull(action);
            lock (_lock)
            {
                WaitForNotCreatedYetPlaybackCommand();
                WaitForCurrentCommandToFinish();
                StartNewCommand(name, action);
            }
        }

        /// <summary>
        /// Returns true when nothing has been launched, or when the task is in a final state
        /// (completed, faulted or cancelled).
        /// </summary>
        public static bool IsSoftProcessFinished()
        {
            lock (_lock)
            {
                return _softProcessTask?.IsCompleted ?? true;
            }
        }

        /// <summary>
        /// Holding the lock during the wait blocks new launches until the task ends. On timeout it
        /// throws TimeoutException. Unlike WaitForCurrentCommandToFinish, it leaves
        /// _softProcessTask set.
        /// </summary>
        public static void WaitUntilSoftProcessIsFinished()
        {
            lock (_lock)
            {
                if(_softProcessTask == null)
                {
                    return;
                }

                var success = Util.WaitFor(() => _softProcessTask.IsCompleted, TimeoutDelay, SleepDelay);
                if(!success)
                {
                    throw new TimeoutException($"Timeout waiting {TimeoutDelay.TotalMinutes} minutes for task to finish");
                }
            }
        }

        private static void WaitForNotCreatedYetPlaybackCommand()
        {
            if(_softProcessTask != null)
            {
                // Calls Cancel until it returns true or the task leaves the listed states,
                // sleeping SleepDelay between attempts. No retry count is imposed.
                while(IsNotCreatedYetPlaybackCommand(_softProcessTask.Status))
                {
                    var cancelSucceed = PlaybackCommandManager.Cancel();
                    if(cancelSucceed)
                    {
                        break;
                    }    
                    Thread.Sleep(SleepDelay);
                }
            }

            WaitForCurrentCommandToFinish();
        }

        private static bool IsNotCreatedYetPlaybackCommand(TaskStatus status)
        {
            // Returns true for Created, WaitingForActivation, WaitingToRun and Running. It returns
            // false for WaitingForChildrenToComplete and for every final state.
            return status == TaskStatus.Created || status == TaskStatus.WaitingForActivation || status == TaskStatus.WaitingToRun || status == TaskStatus.Running;
        }

        private static void WaitForCurrentCommandToFinish()
        {
            if(_softProcessTask != null) 
            {
                 // If the previous action faulted, Task.Wait throws AggregateException; the error
                 // was already reported by the task, so it is treated as finished here.
                 bool taskStillAlive;
                 try
                 {
                     // Wait returns false when the timeout expires, so true here means the task
                     // outlived the wait.
                     taskStillAlive = !(_softProcessTask.Wait(TimeoutDelay));
                 }
                 catch (AggregateException)
                 {
                     taskStillAlive = false;
                 }
                 if(taskStillAlive)
                 {
                    DiagnosticsLibrary.SendMessage(LevelEnum.Error, "timeout waiting for task after 15 minutes.");
                 }
                 else if(_softProcessTask.IsCompleted)
                 {
                      // Only a completed task is disposed. After a timeout the task is dropped but
                      // still running, so _running stays 1 and StartNewCommand will throw until
                      // that worker exits.
                      _softProcessTask.Dispose();
                 }
                  //whatever the task stop or not (after waiting for 15 min), let's free the variable
                 _softProcessTask = null;
                 _actionName = null;
            }
        }

        private static void StartNewCommand(string name, Action action)
        {
            // Throws ArgumentException with the type name if a task is still referenced.
            RequireNull(_softProcessTask);
            // These guards catch a worker that is still alive after a timed-out wait cleared the
            // task reference.
            if (RunningCount != 0L)
            {
                throw new InvalidOperationException("Interruptible Task is already running (RunningCount)");
            }
            if (ManagedThreadId != InvalidManagedThreadId)
            {
                throw new InvalidOperationException("Interruptible Task is already running (ManagedThreadId)");
            }

            // The count is raised before the task starts so that the worker sees exactly 1 in its
            // own check.
            Interlocked.Increment(ref _running);
            _actionName = name;
            // LongRunning asks the scheduler for a dedicated thread. DenyChildAttach stops tasks
            // created inside the action from attaching to this one.
            _softProcessTask = Task.Factory.StartNew(() => ExecuteTaskSoftProcess(name, action), TaskCreationOptions.LongRunning | TaskCreationOptions.DenyChildAttach);
            // The caller blocks inside the lock until the worker is Running or already complete.
            // On timeout the task stays referenced and the count stays incremented.
            var taskHasStarted = Util.WaitFor(IsTaskRunningOrCompleted, TimeoutDelay, SleepDelay);
            if (!taskHasStarted)
            {
                throw new TimeoutException($"Timeout waiting {TimeoutDelay.TotalMinutes} minutes for task to start");
            }
        }

        private static bool IsTaskRunningOrCompleted()
        {
            return _softProcessTask.Status == TaskStatus.Running || _softProcessTask.IsCompleted;
        }

        /// <summary>
        /// Returns true when the action completes, and false when it throws
        /// OperationCanceledException, so a cancelled action still ends the task as
        /// RanToCompletion. Any other exception is reported and rethrown, which faults the task.
        /// </summary>
        private static bool ExecuteTaskSoftProcess(string name, Action action)
        {
            var result = false;
            try
            {
                //name - task
                Util.SafeAction(() => System.Threading.Thread.CurrentThread.Name = "InterruptibleProcess-" + name);
                Util.SafeAction(() => System.Threading.Thread.CurrentThread.Priority = ThreadPriority.AboveNormal);
                // This value is published through a volatile write so that StartNewCommand on
                // another thread sees the slot as taken.
                ManagedThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;

                var count = RunningCount;
                // Any count other than 1 means another worker overlapped this one. The finally
                // block still decrements the count.
                if (count != 1L)
                {
                    throw new InvalidOperationException($"There should be only one Interruptible Task at a time but there is {count} of them");
                }

                action();
                result = true;
            }
            catch (OperationCanceledException)
            {
                // simple interrupt
                result = false;
            }
            catch (Exception ex)
            {
                result = false;
                DiagnosticsLibrary.SendMessage(LevelEnum.Error, $"Error in ExecuteTaskSoftProcess: {ex.Message}");
                throw;
            }
            finally
            {
                // The thread's priority is put back before it leaves the action.
                Util.SafeAction(() => Thread.CurrentThread.Priority = ThreadPriority.Normal);

                // The id and the count are reset last, so the next StartNewCommand passes both of
                // its guards only after this worker is fully done.
                ManagedThreadId = InvalidManagedThreadId;
                var totalRunning = Interlocked.Decrement(ref _running);
                // A negative value means there were more decrements than increments.
                if (totalRunning < 0L)
                {
                    throw new InvalidOperationException($"Use count should be >= 0 but is {totalRunning}");
                }
            }

            return result;
        }

        #endregion
        #region .......... Asserts .................................................

        private static void RequireNotNull<T>(T gugusse) where T : class
        {
            if (ReferenceEquals(gugusse, null))
            {
                // The message is the type name of T, not the parameter name.
                throw new ArgumentNullException(typeof(T).Name);
            }
        }

        private static void RequireNull<T>(T gugusse) where T : class
        {
            if (ReferenceEquals(gugusse, null) == false)
            {
                throw new ArgumentException(typeof(T).Name); ;
            }
        }

        #endregion
    }
}
