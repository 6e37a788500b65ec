using System.Collections.Generic;

namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    /// The wedge delay calibration result that holds the result and manages the data to apply the result to the system.
    /// </summary>
    public interface IWedgeDelayCalibrationResult : ICalibrationResult
    {
        /// <summary>
        /// Wedge delay for each context id, since wedge delays differ per context.
        /// </summary>
        IReadOnlyDictionary<uint, double> BeamDelays { get; }
    }
}
