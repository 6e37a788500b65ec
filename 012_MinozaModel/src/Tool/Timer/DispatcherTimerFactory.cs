using System;

namespace Minoza.Model.Tool.Timer
{
    /// <summary>
    /// Hands out timers through the IDispatcherTimer interface so callers can be given another
    /// factory.
    /// </summary>
    internal sealed class DispatcherTimerFactory : IDispatcherTimerFactory
    {
        /// <summary>
        ///     Creates a new <see cref="IDispatcherTimer" /> with the specified interval.
        /// </summary>
        /// <param name="interval">The <see cref="TimeSpan" /> describing the timer interval.</param>
        /// <returns>
        ///     The created <see cref="IDispatcherTimer" />.
        /// </returns>
        public IDispatcherTimer CreateNew(TimeSpan interval) => new DispatcherTimerAdapter(interval);
    }
}
