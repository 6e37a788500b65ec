/*
 * Holds a material's key, wave velocities, density and attenuation coefficients, and compares
 * materials on their physical values with a 1E-14 tolerance. Key takes no part in equality, so two
 * materials with different keys but the same properties are equal.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R44.Setup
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
            // Presence of a shear velocity must match first; a material with one and a material
            // without are unequal even if everything else agrees.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue ||
                !LongitudinalWaveVelocity.AreApproximatelyEqual(other.LongitudinalWaveVelocity, 1E-14) ||
                !Density.AreApproximatelyEqual(other.Density, 1E-14) ||
                !LongitudinalWaveAttenuationCoefficient.AreApproximatelyEqual(other.LongitudinalWaveAttenuationCoefficient, 1E-14) ||
                !ShearWaveAttenuationCoefficient.AreApproximatelyEqual(other.ShearWaveAttenuationCoefficient, 1E-14))
            {
                return false;
            }
            if (ShearWaveVelocity.HasValue && other.ShearWaveVelocity.HasValue)
            {
                return ShearWaveVelocity.Value.AreApproximatelyEqual(other.ShearWaveVelocity.Value, 1E-14);
            }
            // Reached when both shear velocities are null, which counts as a match.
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
