namespace Minoza.BusinessCore.Calibration
{
    using System.Collections.Generic;

    /// <summary>
    /// Provides interface for calibration result base
    /// </summary>
    public interface ICalibrationResult
    {
        /// <summary>
        /// Gets the target contextGroup
        /// </summary>
        IPhasedArrayConventionalContextGroup TargetGroup { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is valid. All results provided by BusinessCore should be valid
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        bool IsValid { get; }

        /// <summary>
        /// Applies the current calibration
        /// </summary>
        /// <param name="contexts">Optional contexts which should be included</param>
        /// <param name="setCalibrationState">Sets calibration state to true if true</param>
        void Apply(IEnumerable<uint> contexts = null, bool setCalibrationState = false);

        /// <summary>
        /// Cancels the result
        /// </summary>
        void Cancel();
    }
}
