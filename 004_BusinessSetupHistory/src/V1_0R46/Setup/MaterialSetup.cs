/*
 * Describes a material by key, wave velocities, density and attenuation coefficients, with
 * tolerance-based equality that handles the optional shear velocity.
 */
namespace BusinessSetupHistory.V1_0R46.Setup
{
    using System;

    using BaseUtil.Net.Math;

    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        /// <summary>
        /// Key takes no part in Equals, so two materials with different keys can still compare
        /// equal.
        /// </summary>
        public string Key;
        public double LongitudinalWaveVelocity;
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

            // Returns false when only one side has a shear velocity. It also returns false when
            // any of the four non-nullable values differ by more than the 1e-14 tolerance.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue
                || !Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, 1e-14)
                || !Comparison.AreApproximatelyEqual(Density, other.Density, 1e-14)
                || !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, 1e-14)
                || !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, 1e-14))
            {
                return false;
            }

            // Both sides are now either null, which counts as equal, or both set, in which case
            // the values are compared. Example: null against null gives true, while 3200 against
            // 3200 reaches the approximate comparison.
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
    }
}
