/*
 * Describes a material by its wave velocities, density and attenuation coefficients, each compared
 * within a tolerance of 1e-14. The optional shear velocity must be present on both sides or on
 * neither, and its value is compared only when both sides have it.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R24.Setup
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
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Rejects early when only one side has a shear velocity, or when any of the four
            // non-optional doubles differs beyond the tolerance.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue ||
                LongitudinalWaveVelocity.AreApproximatelyEqual(other.LongitudinalWaveVelocity, 0.00000000000001) == false ||
                Density.AreApproximatelyEqual(other.Density, 0.00000000000001) == false ||
                LongitudinalWaveAttenuationCoefficient.AreApproximatelyEqual(other.LongitudinalWaveAttenuationCoefficient, 0.00000000000001) ==
                false ||
                ShearWaveAttenuationCoefficient.AreApproximatelyEqual(other.ShearWaveAttenuationCoefficient, 0.00000000000001) == false)
            {
                return false;
            }

            // Reaching this point means the presence flags match; when both are absent the method
            // falls through to true, so two materials with no shear velocity and equal other
            // values are equal.
            if (ShearWaveVelocity.HasValue && other.ShearWaveVelocity.HasValue)
            {
                return ShearWaveVelocity.Value.AreApproximatelyEqual(other.ShearWaveVelocity.Value, 0.00000000000001);
            }

            return true;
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
