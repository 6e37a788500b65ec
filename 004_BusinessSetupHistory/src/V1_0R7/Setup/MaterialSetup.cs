using System;
using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R7.Setup
{
    /// <summary>
    /// Key is not compared, so two materials with different keys but the same physical values
    /// compare equal.
    /// </summary>
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        /// <summary>
        /// Gets or sets the material key
        /// </summary>
        public string Key;

        /// <summary>
        /// Gets or sets the longitudinal wave velocity of sound in meters/second
        /// </summary>
        public double LongitudinalWaveVelocity;

        /// <summary>
        /// Gets or sets the shear wave velocity of sound in meters/second if it has a value.
        /// Only materials for conventional technology can define a shear wave velocity.
        /// </summary>
        public double? ShearWaveVelocity;

        /// <summary>
        /// Gets or sets the material density in grams/cubic centimeter
        /// </summary>
        public double Density;

        /// <summary>
        /// Gets or sets the wave attenuation coefficient in decibels/meter/megahertz
        /// </summary>
        public double LongitudinalWaveAttenuationCoefficient;

        /// <summary>
        /// Gets or sets the shear wave attenuation coefficient in decibels/meter/megahertz
        /// </summary>
        public double ShearWaveAttenuationCoefficient;

        /// <inheritdoc />
        public bool Equals(MaterialSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // A material with a shear velocity never equals one without a shear velocity, whatever
            // its other values are. The shear attenuation coefficient is compared in both cases.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue ||
                    !Math.Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, BusinessSetup.DoublePrecision) ||
                    !Math.Comparison.AreApproximatelyEqual(Density, other.Density, BusinessSetup.DoublePrecision) ||
                    !Math.Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, BusinessSetup.DoublePrecision) ||
                    !Math.Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, BusinessSetup.DoublePrecision))
                return false;
            
            // Reached only when both sides have a shear velocity or neither does. When neither
            // does, there is nothing more to compare.
            if (ShearWaveVelocity.HasValue && other.ShearWaveVelocity.HasValue && !Math.Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, BusinessSetup.DoublePrecision))
                return false;
            
            return true;
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as MaterialSetup);
        }

        // This override exists only to keep FxCop happy
        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
