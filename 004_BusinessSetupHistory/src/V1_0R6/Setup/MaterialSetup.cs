/*
 * Describes a material by key, longitudinal wave velocity, optional shear wave velocity, density
 * and two attenuation coefficients. Equality compares the numbers within
 * BusinessSetup.DoublePrecision, and Key takes no part in it.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R6.Setup
{
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        public string Key;

        public double LongitudinalWaveVelocity;

        /// <summary>
        /// Null means no shear velocity; for equality, both sides must agree on whether it is set.
        /// </summary>
        public double? ShearWaveVelocity;

        public double Density;

        public double LongitudinalWaveAttenuationCoefficient;

        public double ShearWaveAttenuationCoefficient;

        public bool Equals(MaterialSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // First pass: both sides must agree on whether a shear velocity is present, and every
            // non-nullable number must be within tolerance.
            var equals = (ShearWaveVelocity.HasValue == other.ShearWaveVelocity.HasValue) &&
                         Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, BusinessSetup.DoublePrecision) &&
                         Comparison.AreApproximatelyEqual(Density, other.Density, BusinessSetup.DoublePrecision) &&
                         Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, BusinessSetup.DoublePrecision) &&
                         Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, BusinessSetup.DoublePrecision);

            if (!equals)
            {
                return false;
            }

            // Shear values are compared only when both exist. When both are null, the result of
            // the first pass (true here) is returned. For example, 3240 against 3240 passes, while
            // 3240 against null already failed in the first pass.
            if (ShearWaveVelocity.HasValue && other.ShearWaveVelocity.HasValue)
            {
                equals = Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, BusinessSetup.DoublePrecision);
            }

            return equals;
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
