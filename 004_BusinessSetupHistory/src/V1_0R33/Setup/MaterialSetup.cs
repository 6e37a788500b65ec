/*
 * Describes a material by its wave velocities, density and attenuation, and compares two materials
 * with a 1e-14 tolerance on every number. Key takes no part in the comparison, so materials with
 * different keys but equal values are equal.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R33.Setup
{
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        public string Key;

        public double LongitudinalWaveVelocity;

        /// <summary>
        /// Optional. Equals treats two missing values as equal, and a missing value as unequal to a
        /// set one.
        /// </summary>
        public double? ShearWaveVelocity;

        public double Density;

        public double LongitudinalWaveAttenuationCoefficient;

        public double ShearWaveAttenuationCoefficient;

        public bool Equals(MaterialSetup other)
        {
            if (other == null) return false;

            if (ReferenceEquals(this, other)) return true;

            // Rejecting a mismatch here lets the last line skip the comparison when either side
            // lacks a value, because by then both sides lack it.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue)
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, 1e-14)
                || !Comparison.AreApproximatelyEqual(Density, other.Density, 1e-14)
                || !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, 1e-14)
                || !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, 1e-14))
            {
                return false;
            }

            return !ShearWaveVelocity.HasValue || !other.ShearWaveVelocity.HasValue || Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, 1e-14);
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
