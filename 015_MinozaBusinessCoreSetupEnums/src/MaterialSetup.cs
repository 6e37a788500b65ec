/*
 * Holds a material's acoustic properties and defines value equality over those numbers with
 * AreApproximatelyEqual. The properties are the longitudinal velocity, the optional shear
 * velocity, the density and the two attenuation coefficients.
 */
using System;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Setup
{
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        #region Internal Variables

        public string Key;
        public double LongitudinalWaveVelocity;
        /// <summary>
        /// Null means no shear velocity is given. Equality treats a missing value and a present
        /// value as different.
        /// </summary>
        public double? ShearWaveVelocity;
        public double Density;
        public double LongitudinalWaveAttenuationCoefficient;
        public double ShearWaveAttenuationCoefficient;
        #endregion

        #region IEquatable<MaterialSetup> methods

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

            // Presence of the shear velocity is checked here first, so by the final line both
            // sides either have it or both lack it.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity) ||
                !Comparison.AreApproximatelyEqual(Density, other.Density) ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient) ||
                !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient))
            {
                return false;
            }

            // If both are null, this returns true at once. If both are set, for example to 3240
            // and 3240, it falls through to the approximate comparison of the two values.
            return !ShearWaveVelocity.HasValue || (!other.ShearWaveVelocity.HasValue || Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value));
        }

        public override bool Equals(object other)
        {
            return Equals(other as MaterialSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
