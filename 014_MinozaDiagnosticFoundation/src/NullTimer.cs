using System;

namespace Minoza.DiagnosticFoundation
{
    /// <summary>
    /// Disabled timer: nothing is timed and Stop returns zero.
    /// </summary>
    internal class NullTimer : ITimer
    {
        public bool IsEnabled => false;

        public bool Contains(string timerId = null)
        {
            return false;
        }

        public IDisposable GetScope(string timerId = null)
        {
            return NullScope.NullTimerScope;
        }

        public void Start(string timerId = null)
        {
        }

        public TimeSpan Stop(string timerId = null)
        {
            return TimeSpan.Zero;
        }
    }
}
