using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.Setup.Calibration
{
    /// <summary>
    /// Distance gain sizing curve of one context, as points of time and value, and the values of
    /// its calibration that a recalculation of the curve starts from (echo amplitude in percent,
    /// echo position in seconds of full path, attenuations in dB/m, gains in dB).
    /// </summary>
    public class DistanceGainSizingContextSetup : IEquatable<DistanceGainSizingContextSetup>
    {
        public List<SizingPointSetup> Curve = new List<SizingPointSetup>();
        public double CalibrationBlockAttenuation;
        public double SpecimenAttenuation;
        public double DeltaVk;
        public double EchoAmplitude;
        public double EchoPosition;
        public double GainUsedForCalibration;
        public double CalibrationBlockSensitivityAtNearFieldIndB;
        public double DeltaVIndB;

        public bool Equals(DistanceGainSizingContextSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Two missing curves match; a missing curve never matches a present one.
            return (Curve == null || other.Curve == null
                    ? Curve == other.Curve
                    : Curve.SequenceEqual(other.Curve)) &&
                   CalibrationBlockAttenuation.Equals(other.CalibrationBlockAttenuation) && SpecimenAttenuation.Equals(other.SpecimenAttenuation) &&
                   DeltaVk.Equals(other.DeltaVk) && EchoAmplitude.Equals(other.EchoAmplitude) && EchoPosition.Equals(other.EchoPosition) &&
                   GainUsedForCalibration.Equals(other.GainUsedForCalibration) && DeltaVIndB.Equals(other.DeltaVIndB) &&
                   CalibrationBlockSensitivityAtNearFieldIndB.Equals(other.CalibrationBlockSensitivityAtNearFieldIndB);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DistanceGainSizingContextSetup);
        }

        public override int GetHashCode() => 0;
    }
}
