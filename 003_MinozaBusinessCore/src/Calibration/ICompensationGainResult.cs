namespace Minoza.BusinessCore.Calibration
{
    using System.Collections.Generic;

    /// <summary>
    /// Defines a compensation gain calibration result
    /// </summary>
    [System.Obsolete("Use CompensationGain in ISensitivityCalibrationInputs and in IWedgeDelayCalibrationInputs")]
    public interface ICompensationGainResult : ICalibrationResult
    {
        /// <summary>
        /// Gets the compensation gain applied to each context in the target group
        /// </summary>
        IReadOnlyDictionary<uint, double> GainOffsets { get; }
    }
}
