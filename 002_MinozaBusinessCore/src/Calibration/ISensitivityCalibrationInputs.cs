using System.Collections.Generic;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Data;

namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    /// The inputs required to compute the sensitivity calibration.
    /// </summary>
    public interface ISensitivityCalibrationInputs
    {
        /// <summary>
        /// Gets the target context group to which the calibration will apply.
        /// </summary>
        IPhasedArrayConventionalContextGroup TargetContextGroup { get; }

        /// <summary>
        /// Gets the context IDs that are to be taken into consideration for the calibration.
        /// If this property is null, all contexts are considered.
        /// </summary>
        IEnumerable<uint> ContextIds { get; set; }

        /// <summary>
        /// Gets the compensation gain.
        /// </summary>
        IBoundedValue<double> CompensationGain { get; }

        /// <summary>
        /// Gets the RF envelope from the pulse echo.
        /// </summary>
        ICScanDataCollectionByContext AmplitudeEnvelope { get; set; }

        /// <summary>
        /// Indicates the value when NDT window is displayed as ratio.
        /// </summary>
        IBoundedValue<double> CScanAmplitudeValue { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this is for a First/Second or Second/Third angle copy calibration
        /// </summary>
        bool Is2or3AnglesCalibration { get; set; }

        /// <summary>
        /// Gets the RF reference amplitude that corresponds to the theoretical amplitude on a given backwall reflector.
        /// </summary>
        IBoundedValue<double> ReferenceAmplitude { get; }
    }
}
