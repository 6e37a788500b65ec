namespace Minoza.BusinessCore.Calibration
{
    using System.Collections.Generic;

    /// <summary>
    /// Describes a sensitivity calibration result
    /// </summary>
    public interface ISensitivityCalibrationResult : ICalibrationResult
    {
        /// <summary>
        /// Gets the gain calculated
        /// </summary>
        double Gain { get; }

        /// <summary>
        /// Gets the compensation gain applied to each context in the target group
        /// </summary>
        IReadOnlyDictionary<uint, double> GainOffsets { get; }
    }
}
