using System;
using System.Windows.Threading;

namespace Minoza.Model.Tool.Timer
{
    /// <summary>
    /// Being a DispatcherTimer, it ticks on the dispatcher of the thread that created it.
    /// </summary>
    internal sealed class DispatcherTimerAdapter : DispatcherTimer, IDispatcherTimer
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="DispatcherTimerAdapter" /> class.
        /// </summary>
        /// <param name="interval">The interval.</param>
        public DispatcherTimerAdapter(TimeSpan interval)
        {
            Interval = interval;
        }

        /// <summary>
        ///     Restarts this instance.
        /// </summary>
        public void Restart()
        {
            // Stopping first makes the next tick come a full interval after this call.
            Stop();
            Start();
        }

        /// <summary>
        ///     Occurs when the <see cref="DispatcherTimer" /> interval has elapsed.
        /// </summary>
        event EventHandler IDispatcherTimer.Tick
        {
            // Forwards the interface event to the base class Tick, so handlers added either way
            // share one list.
            add => Tick += value;
            remove => Tick -= value;
        }

        /// <summary>
        ///     Begins running the timer.
        /// </summary>
        void IDispatcherTimer.Start()
        {
            Start();
        }

        /// <summary>
        ///     Stops the <see cref="DispatcherTimer" />.
        /// </summary>
        void IDispatcherTimer.Stop()
        {
            Stop();
        }
    }
}
