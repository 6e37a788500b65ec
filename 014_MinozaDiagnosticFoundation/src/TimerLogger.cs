/*
 * Decorates another ITimer by forwarding every call to it. When Stop ends an id that is running,
 * it also writes the elapsed milliseconds as an information line.
 */
using System;
using System.Globalization;

namespace Minoza.DiagnosticFoundation
{
    /// <summary>
    /// Decorates an ITimer so that each Stop of a running id also logs the elapsed time.
    /// </summary>
    internal class TimerLogger : ITimer
    {
        private readonly ITimer _timer;
        private readonly ILogger _logger;

        public bool IsEnabled => _timer.IsEnabled;

        public TimerLogger(ITimer timer, ILogger logger)
        {
            _timer = timer;
            _logger = logger;
        }

        public bool Contains(string timerId = null)
        {
            return _timer.Contains(timerId);
        }

        public IDisposable GetScope(string timerId = null)
        {
            // The scope is built around this decorator, not the inner timer.
            return new TimerScope(this, timerId);
        }

        public void Start(string timerId = null)
        {
            _timer.Start(timerId);
        }

        public TimeSpan Stop(string timerId = null)
        {
            // Checking Contains first makes a Stop of an unknown id return zero without writing a
            // log line.
            if (!_timer.Contains(timerId))
                return TimeSpan.Zero;
            var elapsed = _timer.Stop(timerId);
            // The invariant culture fixes the decimal point, so 12.5 ms is logged as "id : 12.5
            // ms", with the normalized id in place of "id".
            _logger.LogInformation(string.Format(CultureInfo.InvariantCulture, "{0} : {1} ms", TimerId.GetValidTimerId(timerId), elapsed.TotalMilliseconds), nameof(TimerLogger));
            return elapsed;
        }
    }
}
