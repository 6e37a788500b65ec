/*
 * Declares the outcome of a distance gain sizing calculation: a status enum and an output
 * interface. The interface exposes the sizing curve, a new gain and derived sensitivity and
 * specimen values. It also has methods to check for errors, preview, accept or reset the result,
 * and list the curve by full path time.
 */
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.PhasedArray.ReflectorEcho;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.Sizing.Dgs;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    /// Three outcomes, with GainMaximumExceeded kept apart from Failed so callers can tell the two
    /// cases apart.
    /// </summary>
    public enum DistanceGainSizingStatus
    {
        Succeeded,
        GainMaximumExceeded,
        Failed
    }

    public interface IDistanceGainSizingOutput
    {
        IReadOnlyList<IReadOnlySizingPoint> Curve { get; }

        double NewGain { get; }

        double CalibrationBlockSensitivityAtNearFieldIndB { get; }
        double EffectiveRegistrationLevelRatio { get; }
        double DeltaVIndB { get; }

        double SensitivityAtActualDepthOnSpecimenIndB { get; }

        double SensitivityIndB { get; }
        double SpecimenEffectiveAttenuationIndBPerMeter { get; }
        double SpecimenNearFieldInMeter { get; }
        double SpecimenWedgeEquivalentHalfPathInMeter { get; }
        DistanceGainSizingStatus Status { get; }

        bool HasError();
        void Preview();
        void Accept();
        void Reset();
        IEnumerable<IReadOnlySizingPoint> FullPathTimeCurve();


    }
}
