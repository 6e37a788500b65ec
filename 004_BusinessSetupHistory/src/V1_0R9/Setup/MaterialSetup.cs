/*
 * Describes a material and compares two materials by value within BusinessSetup.DoublePrecision. A
 * material has a key, a longitudinal wave velocity, an optional shear wave velocity, a density and
 * the two attenuation coefficients. Key is not part of the comparison, so materials with different
 * keys but the same values are equal.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R9.Setup
{
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        public string Key;
        public double LongitudinalWaveVelocity;
        public double? ShearWaveVelocity;
        public double Density;
        public double LongitudinalWaveAttenuationCoefficient;
        public double ShearWaveAttenuationCoefficient;

        public bool Equals(MaterialSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Rejects pairs where only one side has a shear velocity, before any shear value is
            // read.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, BusinessSetup.DoublePrecision) ||
                !Comparison.AreApproximatelyEqual(Density, other.Density, BusinessSetup.DoublePrecision) ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient,
                    other.LongitudinalWaveAttenuationCoefficient, BusinessSetup.DoublePrecision) ||
                !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient,
                    other.ShearWaveAttenuationCoefficient, BusinessSetup.DoublePrecision))
                return false;

            // The shear velocity counts only when both sides have one. By the check above both or
            // neither do, so two materials without it are equal here.
            return !ShearWaveVelocity.HasValue ||
                   !other.ShearWaveVelocity.HasValue ||
                   Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MaterialSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
