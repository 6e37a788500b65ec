/*
 * Wraps an ITimer and records each stopped timer's elapsed milliseconds in a shared accumulation
 * collection under the unit "ms". A single lock serializes Start, Stop and scope creation. Stop
 * locks again inside Accumulate, which works because Monitor locks are reentrant.
 */
using System;

namespace Minoza.DiagnosticFoundation
{
    internal class TimerMonitor : ITimer
    {
        private readonly ITimer _timer;
        private readonly AccumulationCollection _timeSpans;
        private readonly object _lock;
        private const string _unit = "ms";

        public bool IsEnabled => _timer.IsEnabled;

        public TimerMonitor(ITimer timer, AccumulationCollection accumulations)
        {
            if (timer == null)
            {
                throw new ArgumentNullException("Need valid timer.");
            }

            if (accumulations == null)
            {
                throw new ArgumentNullException("Need valid accumulations.");
            }

            _timer = timer;
            _lock = new object();
            _timeSpans = accumulations;
        }

        public bool Contains(string timerId = null)
        {
            return _timer.Contains(timerId);
        }

        public void Start(string timerId = null)
        {
            lock (_lock)
            {
                _timer.Start(timerId);
            }
        }

        public TimeSpan Stop(string timerId = null)
        {
            var res = TimeSpan.Zero;
            lock (_lock)
            {
                // Stopping an id that isn't running returns TimeSpan.Zero and records nothing.
                if (Contains(timerId))
                {
                    res = _timer.Stop(timerId);
                    Accumulate(res, timerId);
                }

                return res;
            }
        }

        public IDisposable GetScope(string timerId = null)
        {
            lock (_lock)
            {
                return new TimerScope(this, timerId);
            }
        }

        private void Accumulate(TimeSpan span, string timerId = null)
        {
            lock (_lock)
            {
                var itemId = TimerId.GetValidTimerId(timerId);
                // For example, a 1.5 s span adds 1500 under the normalized id.
                _timeSpans.Accumulate(itemId, span.TotalMilliseconds, _unit, true);
            }
        }
    }
}
