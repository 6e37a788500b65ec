/*
 * Describes a material by a key, wave velocities, density and attenuation coefficients, and
 * compares two materials only by their numbers, each within BusinessSetup.DoublePrecision. The Key
 * string takes no part in equality, so materials with different keys but equal numbers compare
 * equal. The typed Equals does a cheap presence check and the required numbers first, then the
 * optional shear velocity last.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R8.Setup
{
    /// <summary>
    /// Class to describe a material.
    /// </summary>
    public class MaterialSetup : System.IEquatable<MaterialSetup>
    {
        /// <summary>
        /// Name of the material.
        /// </summary>
        public string Key;

        /// <summary>
        /// Longitudinal wave velocity(m/s)
        /// </summary>
        public double LongitudinalWaveVelocity;

        /// <summary>
        /// Shear wave velocity(m/s).
        /// </summary>
        public double? ShearWaveVelocity;

        /// <summary>
        /// Density(kg/m^3).
        /// </summary>
        public double Density;

        /// <summary>
        /// Longitudinal wave attenuation coefficient(dB/mm).
        /// </summary>
        public double LongitudinalWaveAttenuationCoefficient;

        /// <summary>
        /// Shear wave attenuation coefficient(dB/mm).
        /// </summary>
        public double ShearWaveAttenuationCoefficient;

        /// <inheritdoc />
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

            // Rejects early when only one side has a shear velocity, or when any required number
            // differs beyond the tolerance.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue
                || !Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, BusinessSetup.DoublePrecision)
                || !Comparison.AreApproximatelyEqual(Density, other.Density, BusinessSetup.DoublePrecision)
                || !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, BusinessSetup.DoublePrecision)
                || !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, BusinessSetup.DoublePrecision))
            {
                return false;
            }

            // This line is reached only when both sides or neither side have a shear velocity.
            // With neither, the short-circuit returns true before Value is read, so no exception
            // is thrown.
            return !ShearWaveVelocity.HasValue || !other.ShearWaveVelocity.HasValue 
                   || Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, BusinessSetup.DoublePrecision);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            // Null or an object of another type becomes null through 'as', so the typed overload
            // returns false for it.
            return Equals(other as MaterialSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
