/*
 * Wedge delay calibration result that carries one computed beam delay per uint key.
 */
using System.Collections.Generic;

namespace Minoza.BusinessCore.Calibration
{
    public interface IWedgeDelayCalibrationResult : ICalibrationResult
    {
        IReadOnlyDictionary<uint, double> BeamDelays { get; }
    }
}
