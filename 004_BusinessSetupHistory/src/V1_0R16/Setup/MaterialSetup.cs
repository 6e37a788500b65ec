/*
 * Holds a material's wave velocities, density and attenuation coefficients, and decides value
 * equality between two materials. Each double is compared within a 1e-14 tolerance through
 * Comparison.AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R16.Setup.Enums;

namespace BusinessSetupHistory.V1_0R16.Setup
{
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        /// <summary>
        /// Takes no part in Equals, so two materials with different keys but matching values are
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
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Presence of ShearWaveVelocity is checked first, so the .Value reads below run only
            // when both sides carry a value.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue
                || !Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, 1e-14)
                || !Comparison.AreApproximatelyEqual(Density, other.Density, 1e-14)
                || !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, 1e-14)
                || !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, 1e-14))
            {
                return false;
            }
            // Reached only when presence matches, so two nulls return true, while shear values of
            // 3230 and 3240 return false.
            return !ShearWaveVelocity.HasValue
                || !other.ShearWaveVelocity.HasValue
                || Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, 1e-14);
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
