/*
 * Holds a material's key, wave velocities, density and attenuation coefficients, and compares them
 * within 1E-14. Key takes no part in the comparison, so two materials with different keys but the
 * same physical values are equal.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R15.Setup
{
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        public string Key;
        public double LongitudinalWaveVelocity;
        /// <summary>
        /// Optional. Equality treats a missing shear velocity as different from any present one.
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

            // The first check rejects a null shear velocity against a present one before any
            // numeric field is compared.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue
                || !Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity,
                    other.LongitudinalWaveVelocity, 1E-14)
                || !Comparison.AreApproximatelyEqual(Density,
                    other.Density, 1E-14)
                || !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient,
                    other.LongitudinalWaveAttenuationCoefficient, 1E-14)
                || !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient,
                    other.ShearWaveAttenuationCoefficient, 1E-14))
            {
                return false;
            }

            // At this point both shear velocities are null or both are set. Two nulls return true;
            // otherwise the values must agree within 1E-14.
            return !ShearWaveVelocity.HasValue ||
                   !other.ShearWaveVelocity.HasValue ||
                   Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value,
                       other.ShearWaveVelocity.Value, 1E-14);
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
