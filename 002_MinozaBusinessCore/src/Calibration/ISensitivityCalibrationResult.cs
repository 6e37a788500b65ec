using System.Collections.Generic;

namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    /// The sensitivity calibration result that holds the result and manages the data to apply the result to the system.
    /// </summary>
    public interface ISensitivityCalibrationResult : ICalibrationResult
    {
        /// <summary>
        /// Calibrated group gain.
        /// </summary>
        double Gain { get; }

        /// <summary>
        /// Gain offset for each context id, added to Gain.
        /// </summary>
        IReadOnlyDictionary<uint, double> GainOffsets { get; }
    }
}
