/*
 * Keeps running stopwatches in a dictionary keyed by normalized timer id, guarded by one lock, so
 * different threads can time different ids. Start replaces any stopwatch already under the id.
 * Stop removes the entry before reading its elapsed time, so each Start is matched by at most one
 * Stop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Minoza.DiagnosticFoundation
{
    /// <summary>
    /// One stopwatch per id. Starting an id again restarts it; Stop of an id not started gives zero.
    /// </summary>
    internal class StopwatchTimer : ITimer
    {
        private readonly Dictionary<string, Stopwatch> _stopwatches = new Dictionary<string, Stopwatch>();
        private readonly object _lock = new object();

        public bool IsEnabled => true;

        public bool Contains(string timerId = null)
        {
            // Contains normalizes the id the same way as Start and Stop, so a null id matches the
            // timer started with null.
            lock (_lock)
                return _stopwatches.ContainsKey(TimerId.GetValidTimerId(timerId));
        }

        public IDisposable GetScope(string timerId = null)
        {
            return new TimerScope(this, timerId);
        }

        public void Start(string timerId = null)
        {
            lock (_lock)
                _stopwatches[TimerId.GetValidTimerId(timerId)] = Stopwatch.StartNew();
        }

        public TimeSpan Stop(string timerId = null)
        {
            // Normalizing the id needs no shared state, so it happens before the lock is taken.
            var id = TimerId.GetValidTimerId(timerId);
            Stopwatch stopwatch;
            lock (_lock)
            {
                if (!_stopwatches.TryGetValue(id, out stopwatch))
                    return TimeSpan.Zero;
                // Removing the entry inside the lock means a second Stop of the same id finds
                // nothing and returns zero.
                _stopwatches.Remove(id);
            }
            // The stopwatch is no longer in the dictionary, so stopping and reading it outside the
            // lock touches nothing other threads can reach.
            stopwatch.Stop();
            return stopwatch.Elapsed;
        }
    }
}
