namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    /// Hardware limits for time-corrected gain curves.
    /// </summary>
    public interface ITimeCorrectedGainCapabilities
    {
        /// <summary>
        /// Lowest gain allowed at a point.
        /// </summary>
        double PointMinimumGain { get; }

        /// <summary>
        /// Highest gain allowed at a point.
        /// </summary>
        double PointMaximumGain { get; }

        /// <summary>
        /// Highest slope allowed between points.
        /// </summary>
        double MaximumSlope { get; }

        /// <summary>
        /// Name for diagnostics only.
        /// </summary>
        string DebugName { get; }

        /// <summary>
        /// Position in the capability list.
        /// </summary>
        int Index { get; }

        /// <summary>
        /// Unique identifier of the capability.
        /// </summary>
        uint UniqueId { get; }

        /// <summary>
        /// Instrument can have limit hardware gain. Do not expose this parameter to user.
        /// </summary>
        double HardwareMaximumGain { get; }

        /// <summary>
        /// Most points a curve may hold; CanAddPoint checks against it.
        /// </summary>
        int MaximumPointQuantity { get; }

        /// <summary>
        /// Smallest time step allowed between points.
        /// </summary>
        double MinimumTimeStep { get; }

        /// <summary>
        /// First point's time cannot move.
        /// </summary>
        bool IsFirstPointTimeFixed { get; }

        /// <summary>
        /// First point's gain cannot change.
        /// </summary>
        bool IsFirstPointGainFixed { get; }

        /// <summary>
        /// Lowest delay when synchronised on the main bang.
        /// </summary>
        double DelayOnMainBangMin { get; }

        /// <summary>
        /// Lowest delay when synchronised on gate 0.
        /// </summary>
        double DelayOnGate0Min { get; }
    }
}
