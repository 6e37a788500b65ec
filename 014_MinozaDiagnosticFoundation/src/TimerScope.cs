using System;

namespace Minoza.DiagnosticFoundation
{
    /// <summary>
    /// Starts the timer id on creation and stops it on Dispose.
    /// </summary>
    internal class TimerScope : IDisposable
    {
        private readonly ITimer _timer;
        private readonly string _timerId;

        public TimerScope(ITimer timer, string timerId)
        {
            _timer = timer;
            _timerId = timerId;
            _timer.Start(_timerId);
        }

        public void Dispose()
        {
            _timer.Stop(_timerId);
        }
    }
}
