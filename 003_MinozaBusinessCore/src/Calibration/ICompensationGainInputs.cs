namespace Minoza.BusinessCore.Calibration
{
    using BaseUtil.Net.Value;

    /// <summary>
    /// Inputs for the computation of a compensation gain calibration
    /// </summary>
    [System.Obsolete("Use CompensationGain in ISensitivityCalibrationInputs and in IWedgeDelayCalibrationInputs")]
    public interface ICompensationGainInputs
    {
        /// <summary>
        /// Gets the context group used to compute the calibration
        /// </summary>
        IPhasedArrayConventionalContextGroup TargetContextGroup { get; }

        /// <summary>
        /// Gets the gain used for the work
        /// </summary>
        IBoundedValue<double> CompensationGain { get; }
    }
}
