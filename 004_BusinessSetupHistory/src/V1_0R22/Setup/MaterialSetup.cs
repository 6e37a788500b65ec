/*
 * Describes a material by key, longitudinal velocity, optional shear velocity, density and two
 * attenuation coefficients, and compares two materials approximately.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R22.Setup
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

            // A set shear velocity never equals an unset one: null against 3200 returns false
            // here, while null against null passes.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue)
            {
                return false;
            }

            // These four doubles are checked before the nullable velocity, and any mismatch
            // returns false at once.
            if (!Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity,
                    1e-14)
                || !Comparison.AreApproximatelyEqual(Density, other.Density, 1e-14)
                || !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient,
                    other.LongitudinalWaveAttenuationCoefficient, 1e-14)
                || !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient,
                    other.ShearWaveAttenuationCoefficient, 1e-14))
            {
                return false;
            }

            // Both velocities are now either set or unset, so the values are compared only when
            // both are present.
            if (ShearWaveVelocity.HasValue && other.ShearWaveVelocity.HasValue
                                           && !Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value,
                                               other.ShearWaveVelocity.Value, 1e-14))
            {
                return false;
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
