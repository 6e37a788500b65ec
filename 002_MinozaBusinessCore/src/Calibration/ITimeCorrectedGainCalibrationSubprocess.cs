/*
 * Running time-corrected gain calibration on one target context group. AddPoint takes a position
 * envelope and an amplitude envelope, optionally limited to some contexts and given an absolute
 * crossing time in seconds, and returns a status with a list of ints.
 */
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Data;
using Minoza.Model.UltrasoundTechnology.Sizing;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Calibration
{
    public interface ITimeCorrectedGainCalibrationSubprocess
    {
        (TimeCorrectedGainAddPointStatus, List<int>) AddPoint(ICScanDataCollectionByContext positionEnvelop, ICScanDataCollectionByContext amplitudeEnvelop, IEnumerable<uint> contexts = null, double absoluteICrossingInSeconds = 0d);

        IPhasedArrayConventionalContextGroup TargetContextGroup { get; }

        /// <summary>
        /// Observable, so listeners see each new result as points are added.
        /// </summary>
        IObservableValue<ITimeCorrectedGainCalibrationResult> CurrentResult { get; }

        IBoundedValue<double> ReferenceAmplitude { get; }

        IBoundedValue<double> BaseGain { get; }

        IBoundedValue<double> TCGGain { get; }

        /// <summary>
        /// Replaces the curves with a dictionary keyed by uint id.
        /// </summary>
        void SetCurves(IReadOnlyDictionary<uint, IReadOnlySizingCurve> curves);
    }
}
