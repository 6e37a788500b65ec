using System;
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    /// The inputs required to compute the compensation gain calibration.
    /// </summary>
    [Obsolete("Use CompensationGain in ISensitivityCalibrationInputs and in IWedgeDelayCalibrationInputs")]
    public interface ICompensationGainInputs
    {
        /// <summary>
        /// Gets the target context group to which the calibration will apply.
        /// </summary>
        IPhasedArrayConventionalContextGroup TargetContextGroup { get; }

        /// <summary>
        /// Gets the compensation gain.
        /// </summary>
        IBoundedValue<double> CompensationGain { get; }
    }
}
