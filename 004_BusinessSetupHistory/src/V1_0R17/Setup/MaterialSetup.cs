using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R17.Setup
{
    /// <summary>
    /// Acoustic properties of a specimen material.
    /// </summary>
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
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

            // Shear velocity must be present on both sides or on neither. Both attenuation
            // coefficients are always compared, even when ShearWaveVelocity is null.
            if ((ShearWaveVelocity.HasValue && !other.ShearWaveVelocity.HasValue) ||
                (!ShearWaveVelocity.HasValue && other.ShearWaveVelocity.HasValue) ||
                !LongitudinalWaveVelocity.AreApproximatelyEqual(other.LongitudinalWaveVelocity, BusinessSetup.DoublePrecision) ||
                !Density.AreApproximatelyEqual(other.Density, BusinessSetup.DoublePrecision) ||
                !LongitudinalWaveAttenuationCoefficient.AreApproximatelyEqual(other.LongitudinalWaveAttenuationCoefficient, BusinessSetup.DoublePrecision) ||
                !ShearWaveAttenuationCoefficient.AreApproximatelyEqual(other.ShearWaveAttenuationCoefficient, BusinessSetup.DoublePrecision))
            {
                return false;
            }

            // Presence already matches here, so the value is compared only when both sides have
            // one. Two nulls are equal.
            return !ShearWaveVelocity.HasValue || (ShearWaveVelocity.HasValue && other.ShearWaveVelocity.HasValue && ShearWaveVelocity.Value.AreApproximatelyEqual(other.ShearWaveVelocity.Value, BusinessSetup.DoublePrecision));
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as MaterialSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Gets or sets the material key
        /// </summary>
        public string Key;

        /// <summary>
        /// Gets or sets the longitudinal wave velocity
        /// </summary>        
        public double LongitudinalWaveVelocity;

        /// <summary>
        /// Gets the shear wave velocity
        /// </summary>
        public double? ShearWaveVelocity;

        /// <summary>
        /// Gets or sets the density
        /// </summary>       
        public double Density;

        /// <summary>
        /// Gets or sets the Longitudinal Wave Attenuation Coefficient
        /// </summary>
        public double LongitudinalWaveAttenuationCoefficient;

        /// <summary>
        /// Gets or sets the Shear Wave Attenuation Coefficient
        /// </summary>
        public double ShearWaveAttenuationCoefficient;
    }
}
