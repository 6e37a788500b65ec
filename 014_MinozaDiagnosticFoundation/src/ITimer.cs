using System;

namespace Minoza.DiagnosticFoundation
{
    /// <summary>
    /// Named timers: Stop returns the time since the Start of the same id.
    /// </summary>
    public interface ITimer
    {
        bool IsEnabled { get; }
        bool Contains(string timerId = null);
        IDisposable GetScope(string timerId = null);
        void Start(string timerId = null);
        TimeSpan Stop(string timerId = null);
    }
}
