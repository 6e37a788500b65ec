using System.Collections.Generic;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Gate synchronization read-only view to be available for use in business cycle data.
    /// </summary>
    public interface IGateSynchronization
    {
        /// <summary>
        /// Gate windows for the cycle, plus I-gate timing.
        /// </summary>
        IReadOnlyList<IGateWindow> GateWindows { get; }
        float AbsoluteICrossingPosition { get; }
        float AbsoluteICrossingPositionInSeconds { get; }
        /// <summary>
        /// All fields ending in Seconds are times in seconds.
        /// </summary>
        float AbsoluteAscanStartInSeconds { get; }
        float AbsoluteAscanRangeInSeconds { get; }
        float AbsoluteIStartPositionInSeconds { get; }
        float AbsoluteIRangeInSeconds { get; }
    }
}
