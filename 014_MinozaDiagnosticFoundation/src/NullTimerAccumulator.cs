/*
 * ITimer that does nothing: it reports disabled, never contains a timer, stops with TimeSpan.Zero,
 * and returns the shared no-op scope. Diagnostic uses it when diagnostics are off.
 */
using System;

namespace Minoza.DiagnosticFoundation
{
    internal class NullTimerAccumulator : ITimer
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
