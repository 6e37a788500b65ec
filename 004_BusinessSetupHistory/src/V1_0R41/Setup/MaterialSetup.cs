/*
 * Describes a material by its wave velocities, density and attenuation coefficients. Equals
 * matches these values approximately, treats the shear wave velocity as optional, and ignores Key.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R41.Setup
{
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        public string Key;
        public double LongitudinalWaveVelocity;
        /// <summary>
        /// Null when the material has no shear wave velocity. Equals requires both materials to
        /// have a value or both to have none.
        /// </summary>
        public double? ShearWaveVelocity;
        public double Density;
        public double LongitudinalWaveAttenuationCoefficient;
        public double ShearWaveAttenuationCoefficient;

        #region IEquatable Members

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

            // The presence check comes first, so a material with a shear wave velocity never
            // equals one without. The final expression then only has to compare values when both
            // are set, and two materials without a shear wave velocity match.
            if(ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue ||
                  !LongitudinalWaveVelocity.AreApproximatelyEqual(other.LongitudinalWaveVelocity) ||
                  !Density.AreApproximatelyEqual(other.Density) ||
                  !LongitudinalWaveAttenuationCoefficient.AreApproximatelyEqual(other.LongitudinalWaveAttenuationCoefficient) ||
                  !ShearWaveAttenuationCoefficient.AreApproximatelyEqual(other.ShearWaveAttenuationCoefficient))
            {
                return false;
            }

            // compare only if both instances have a shear wave velocity
            return !ShearWaveVelocity.HasValue || !other.ShearWaveVelocity.HasValue || ShearWaveVelocity.Value.AreApproximatelyEqual(other.ShearWaveVelocity.Value);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MaterialSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion IEquatable Members
    }
}
