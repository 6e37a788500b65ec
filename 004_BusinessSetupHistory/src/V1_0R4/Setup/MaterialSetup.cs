using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Material setup.
    /// </summary>
    public class MaterialSetup : System.IEquatable<MaterialSetup>
    {
        public string Key;

        /// <summary>
        /// Gets or sets the longitudinal wave velocity.
        /// </summary>
        public double LongitudinalWaveVelocity;

        /// <summary>
        /// Gets or sets the shear wave velocity.
        /// </summary>
        public double? ShearWaveVelocity;

        /// <summary>
        /// Density
        /// </summary>
        public double Density;

        /// <summary>
        /// Gets or sets the longitudinal wave attenuation coefficient
        /// </summary>
        public double LongitudinalWaveAttenuationCoefficient;

        /// <summary>
        /// Gets or sets the shear wave attenuation coefficient
        /// </summary>
        public double ShearWaveAttenuationCoefficient;

        /// <summary>
        /// ShearWaveVelocity must be either set on both materials or unset on both. All the other
        /// velocities, the density and the attenuation coefficients are compared within
        /// BusinessSetup.DoublePrecision.
        /// </summary>
        public bool Equals(MaterialSetup other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            if ((ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue) ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, BusinessSetup.DoublePrecision) ||
                !Comparison.AreApproximatelyEqual(Density, other.Density, BusinessSetup.DoublePrecision) ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, BusinessSetup.DoublePrecision) ||
                !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, BusinessSetup.DoublePrecision))
            {
                return false;
            }

            // By this point both shear velocities are either null, which returns true, or both
            // set, in which case their values are compared.
            return (!ShearWaveVelocity.HasValue || !other.ShearWaveVelocity.HasValue || Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, BusinessSetup.DoublePrecision));
        }

        public override bool Equals(object other) { return Equals(other as MaterialSetup); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

   
}
