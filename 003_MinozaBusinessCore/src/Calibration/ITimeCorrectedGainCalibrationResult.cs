namespace Minoza.BusinessCore.Calibration
{
    using Minoza.Model.UltrasoundTechnology.Sizing;
    using System.Collections.Generic;

    /// <summary>
    /// Curves are keyed by context id.
    /// </summary>
    public interface ITimeCorrectedGainCalibrationResult : ICalibrationResult
    {
        /// <summary>
        /// Gets the sensitivity curve
        /// </summary>
        IReadOnlyDictionary<uint, IReadOnlySizingCurve> Curves { get; }

        /// <summary>
        /// Gets the computed group gain to apply to ensure that the higher point in each curve is below the PGA max gain
        /// </summary>
        double GroupGain { get; }
    }
}
