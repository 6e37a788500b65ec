using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup
{
    /// <summary>
    /// Represents a material, referenced by its key, that can be configured in the SetupModule.
    /// </summary>
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        #region IEquatable
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        public bool Equals(MaterialSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Key takes no part in equality: materials with different keys but the same physical
            // values compare equal. Shear velocity presence must match first, so null on one side
            // and a value on the other is unequal. Each double is compared with a tolerance
            // argument of 1e-14.
            var isEquals = ShearWaveVelocity.HasValue == other.ShearWaveVelocity.HasValue
                           && Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, 1e-14)
                           && Comparison.AreApproximatelyEqual(Density, other.Density, 1e-14)
                           && Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, 1e-14)
                           && Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, 1e-14);

            if (!isEquals)
                return false;

            // The shear values are compared only when both sides carry one. Two nulls count as
            // equal and fall through to true.
            if (ShearWaveVelocity.HasValue && other.ShearWaveVelocity.HasValue)
                return Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, 1e-14);

            return true;
        }


        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object other) => Equals(other as MaterialSetup);

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current System.Object.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the key of the material.
        /// </summary>
        public string Key;

        /// <summary>
        /// Longitudinal sound wave propagation velocity in m/s.
        /// </summary>
        public Double LongitudinalWaveVelocity;

        /// <summary>
        /// Shear sound wave propagation velocity in m/s.
        /// </summary>
        public Double? ShearWaveVelocity;

        /// <summary>
        /// Material density
        /// </summary>
        public Double Density;

        /// <summary>
        /// Attenuation coefficient for longitudinal waves in dB/m
        /// </summary>
        public Double LongitudinalWaveAttenuationCoefficient;

        /// <summary>
        /// Attenuation coefficient for shear waves in dB/m
        /// </summary>
        public Double ShearWaveAttenuationCoefficient;
        #endregion
    }
}
