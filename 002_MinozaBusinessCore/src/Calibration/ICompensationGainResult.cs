using System;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    /// veclocity calibration results that holds the result and manages the data to apply the result to the system.
    /// </summary>
    [Obsolete("Use CompensationGain in ISensitivityCalibrationInputs and in IWedgeDelayCalibrationInputs")]
    public interface ICompensationGainResult : ICalibrationResult
    {
        /// <summary>
        /// Gain offset for each context id.
        /// </summary>
        IReadOnlyDictionary<uint, double> GainOffsets { get; }
    }
}
