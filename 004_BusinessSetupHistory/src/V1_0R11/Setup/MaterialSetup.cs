/*
 * Describes a material by key, wave velocities, density and attenuation coefficients, with value
 * equality. Key is not compared, so materials that differ only in Key are equal.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R11.Setup
{
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        public string Key;

        public double LongitudinalWaveVelocity;

        /// <summary>
        /// Optional: Equals requires both materials to have it or both to lack it.
        /// </summary>
        public double? ShearWaveVelocity;

        public double Density;

        public double LongitudinalWaveAttenuationCoefficient;

        public double ShearWaveAttenuationCoefficient;

        #region Equality and hashing

        public bool Equals(MaterialSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Rejects early on any mismatch: a shear velocity on one side only, or a numeric field
            // that is off by more than the 1e-14 tolerance.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, 1e-14) ||
                !Comparison.AreApproximatelyEqual(Density, other.Density, 1e-14) ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, 1e-14) ||
                !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, 1e-14))
            {
                return false;
            }

            // After the check above, either both sides have a shear velocity or neither does.
            // Example: both null returns true, and 3200 against 3200 is compared within 1e-14.
            return !ShearWaveVelocity.HasValue || !other.ShearWaveVelocity.HasValue ||
                   Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, 1e-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MaterialSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
