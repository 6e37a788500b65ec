using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R19.Setup
{
    /// <summary>
    /// Inspection setup raw data: MaterialSetup
    /// </summary>
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        /// <summary>
        /// The material identifier (V2, IZ...)
        /// </summary>
        public string Key;

        /// <summary>
        /// Material longitudinal wave velocity
        /// </summary>
        public double LongitudinalWaveVelocity;

        /// <summary>
        /// Material shear wave velocity
        /// </summary>
        public double? ShearWaveVelocity;

        /// <summary>
        /// Material density
        /// </summary>
        public double Density;

        /// <summary>
        /// Materials attenuation coefficient for longitudinal wave. Units in dB/m
        /// </summary>
        public double LongitudinalWaveAttenuationCoefficient;

        /// <summary>
        /// Materials attenuation coefficient for shear waves. Units in dB/m
        /// </summary>
        public double ShearWaveAttenuationCoefficient;

        /// <summary>
        /// Key is not compared, so two materials with the same velocities, density and attenuation
        /// are equal even under different identifiers.
        /// </summary>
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

            // Presence of a shear wave velocity must match first; its value is checked only after
            // all other fields pass.
            if (this.ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue ||
                !Comparison.AreApproximatelyEqual(this.LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, 1e-14) ||
                !Comparison.AreApproximatelyEqual(this.Density, other.Density, 1e-14) ||
                !Comparison.AreApproximatelyEqual(this.LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, 1e-14) ||
                !Comparison.AreApproximatelyEqual(this.ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, 1e-14))
            {
                return false;
            }

            // Here both sides either have or lack a value, so two missing shear velocities count
            // as equal.
            return !this.ShearWaveVelocity.HasValue || !other.ShearWaveVelocity.HasValue ||
                Comparison.AreApproximatelyEqual(this.ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, 1e-14);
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
