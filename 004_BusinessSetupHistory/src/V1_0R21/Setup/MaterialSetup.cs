/*
 * Holds a material's wave velocities, density and attenuation coefficients. Two materials match
 * when the doubles agree within 1e-14. The optional shear velocity is compared only when both
 * sides have one.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R21.Setup
{
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        /// <summary>
        /// Key takes no part in Equals, so materials with different keys but matching values
        /// compare equal.
        /// </summary>
        public string Key;
        public double LongitudinalWaveVelocity;
        public double? ShearWaveVelocity;
        public double Density;
        public double LongitudinalWaveAttenuationCoefficient;
        public double ShearWaveAttenuationCoefficient;

        public bool Equals(MaterialSetup? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Checked first, so a material with a shear velocity never equals one without.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue)
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, 1e-14) ||
                !Comparison.AreApproximatelyEqual(Density, other.Density, 1e-14) ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, 1e-14) ||
                !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, 1e-14))
            {
                return false;
            }

            // By this point both sides have a value or both lack one; two missing velocities count
            // as equal.
            return !ShearWaveVelocity.HasValue || !other.ShearWaveVelocity.HasValue ||
                   Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, 1e-14);
        }

        public override bool Equals(object? other)
        {
            return Equals(other as MaterialSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
