/*
 * Holds a material's key, longitudinal and optional shear wave velocities, density and two
 * attenuation coefficients, and compares materials in two stages with a 1e-14 tolerance.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R23.Setup
{
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        /// <summary>
        /// Not part of equality, so two materials with different keys but matching values are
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
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // The first stage rejects a shear velocity present on one side only, and any
            // difference in the four values that are always present.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue
                || !Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, 1e-14)
                || !Comparison.AreApproximatelyEqual(Density, other.Density, 1e-14)
                || !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, 1e-14)
                || !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, 1e-14))
            {
                return false;
            }

            // After the first stage, either both sides have a shear velocity or neither does; two
            // nulls match, and two values must agree within 1e-14.
            return !ShearWaveVelocity.HasValue 
                || !other.ShearWaveVelocity.HasValue 
                || Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, 1e-14);
        }

        public override bool Equals(object other) => Equals(other as MaterialSetup);
        
        public override int GetHashCode() => base.GetHashCode();
    }
}
