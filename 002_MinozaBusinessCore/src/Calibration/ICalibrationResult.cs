using System.Collections.Generic;

namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    /// The calibration result holds the result and manages the data to apply the result to the system.
    /// </summary>
    public interface ICalibrationResult
    {
        /// <summary>
        /// Gets the group the calibration result is targeting.
        /// </summary>
        IPhasedArrayConventionalContextGroup TargetGroup { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Applies the specified contexts.
        /// </summary>
        void Apply(IEnumerable<uint> contexts = null, bool setCalibrationState = false);

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        void Cancel();
    }
}
