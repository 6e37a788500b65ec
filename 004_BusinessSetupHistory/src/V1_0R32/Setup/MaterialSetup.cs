/*
 * Stores a material's key, longitudinal velocity, optional shear velocity, density and two
 * attenuation coefficients. Equality matches the numeric fields within 1E-14 and treats the
 * optional shear velocity by whether it is present. Key takes no part in equality, so two
 * materials with different keys but matching values count as equal.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R32.Setup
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
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // This rejects any case where only one side has a shear velocity, before the other
            // values are compared. It also rejects the case where any of the four required values
            // differs beyond the tolerance.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, 1E-14) ||
                !Comparison.AreApproximatelyEqual(Density, other.Density, 1E-14) ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient,
                    other.LongitudinalWaveAttenuationCoefficient, 1E-14) ||
                !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient,
                    other.ShearWaveAttenuationCoefficient, 1E-14))
            {
                return false;
            }

            // Both sides now agree on HasValue. If neither has a shear velocity, they are equal.
            // If both have one, the two values must match within 1E-14.
            return !ShearWaveVelocity.HasValue || !other.ShearWaveVelocity.HasValue ||
                   Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, 1E-14);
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
