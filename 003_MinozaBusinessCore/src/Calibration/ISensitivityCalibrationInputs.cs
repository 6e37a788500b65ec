namespace Minoza.BusinessCore.Calibration
{
    using BaseUtil.Net.Value;
    using Minoza.BusinessCore.Data;
    using System.Collections.Generic;

    /// <summary>
    /// Provides interface for sensitivity calibration references
    /// </summary>
    public interface ISensitivityCalibrationInputs
    {
        /// <summary>
        /// Gets the target group
        /// </summary>
        IPhasedArrayConventionalContextGroup TargetContextGroup { get; }

        /// <summary>
        /// Gets the list of context ids to be calibrated
        /// </summary>
        IEnumerable<uint> ContextIds { get; set; }

        /// <summary>
        /// Gets or sets custom compensation gain to be merged with the sensitivity
        /// </summary>
        IBoundedValue<double> CompensationGain { get; }

        /// <summary>
        /// Gets or sets sensitivity amplitude onto which gate will be positioned after the calibration
        /// </summary>
        ICScanDataCollectionByContext AmplitudeEnvelope { get; set; }

        /// <summary>
        /// Gets the C-scan amplitude value.
        /// </summary>
        /// <value>
        /// The amplitude
        /// </value>
        IBoundedValue<double> CScanAmplitudeValue { get; }

        /// <summary>
        /// Gets a value indicating whether calibration is performed according to 2 or 3 angles sensitivity calibration
        /// </summary>
        bool Is2or3AnglesCalibration { get; set; }

        /// <summary>
        /// Gets the reference amplitude.
        /// </summary>
        IBoundedValue<double> ReferenceAmplitude { get; }
    }
}
