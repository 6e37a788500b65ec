namespace Minoza.BusinessCore.Calibration
{
    /// <summary>Interface for exposing capabilities.</summary>
    public interface ITimeCorrectedGainCapabilities
    {
        /// <summary>Gets the point minimum gain.</summary>
        /// <value>The point minimum gain.</value>
        double PointMinimumGain { get; }

        /// <summary>Gets the point maximum gain.</summary>
        /// <value>The point maximum gain.</value>
        double PointMaximumGain { get; }

        /// <summary>Gets the maximum slope.</summary>
        /// <value>The maximum slope.</value>
        double MaximumSlope { get; }

        /// <summary>Gets the name of the debug.</summary>
        /// <value>The name of the debug.</value>
        string DebugName { get; }

        /// <summary>Gets the index.</summary>
        /// <value>The index.</value>
        int Index { get; }

        /// <summary>Gets the identifier.</summary>
        /// <value>The identifier.</value>
        uint UniqueId { get; }

        /// <summary>Gets the hardware maximum gain.</summary>
        /// <value>The hardware maximum gain.</value>
        double HardwareMaximumGain { get; }

        /// <summary>Gets the maximum point quantity.</summary>
        /// <value>The maximum point quantity.</value>
        int MaximumPointQuantity { get; }

        /// <summary>Gets the minimum time step.</summary>
        /// <value>The minimum time step.</value>
        double MinimumTimeStep { get; }

        /// <summary>Gets a value indicating whether this instance is first point time fixed.</summary>
        /// <value>
        /// <c>true</c> if this instance is first point time fixed; otherwise, <c>false</c>.</value>
        bool IsFirstPointTimeFixed { get; }

        /// <summary>Gets a value indicating whether this instance is first point gain fixed.</summary>
        /// <value>
        /// <c>true</c> if this instance is first point gain fixed; otherwise, <c>false</c>.</value>
        bool IsFirstPointGainFixed { get; }

        /// <summary>Gets the delay on main bang minimum.</summary>
        /// <value>The delay on main bang minimum.</value>
        double DelayOnMainBangMin { get; }

        /// <summary>Gets the delay on gate0 minimum.</summary>
        /// <value>The delay on gate0 minimum.</value>
        double DelayOnGate0Min { get; }
    }
}
