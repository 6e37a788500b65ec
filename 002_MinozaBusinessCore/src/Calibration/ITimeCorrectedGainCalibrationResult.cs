/*
 * Result of a time-corrected gain calibration: the contexts it covers, sizing curves keyed by uint
 * id, and one gain for the whole group.
 */
using System.Collections.Generic;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.Calibration
{
    public interface ITimeCorrectedGainCalibrationResult : ICalibrationResult
    {
        IReadOnlyList<IContext> Contexts { get; }

        IReadOnlyDictionary<uint, IReadOnlySizingCurve> Curves { get; }

        double GroupGain { get; }
    }
}
