/*
 * Describes a material by key, longitudinal and optional shear wave velocity, density and two
 * attenuation coefficients. Equals leaves Key out and compares the numbers within the
 * AreApproximatelyEqual default tolerance.
 */
namespace BusinessSetupHistory.V1_0R40.Setup
{
    using System;
    using BaseUtil.Net.Math;

    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        #region Members

        /// <summary>
        /// Key plays no part in Equals, so materials with different keys and matching values are
        /// equal.
        /// </summary>
        public string Key;

        public double LongitudinalWaveVelocity;

        public double? ShearWaveVelocity;

        public double Density;

        public double LongitudinalWaveAttenuationCoefficient;

        public double ShearWaveAttenuationCoefficient;
        #endregion Members

        #region IEquatable
        public bool Equals(MaterialSetup other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Whether a shear velocity is present must match before any value is compared, and
            // every non-optional number must lie within tolerance.
            if ((this.ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue) ||
                !this.LongitudinalWaveVelocity.AreApproximatelyEqual(other.LongitudinalWaveVelocity) ||
                !this.Density.AreApproximatelyEqual(other.Density) ||
                !this.LongitudinalWaveAttenuationCoefficient.AreApproximatelyEqual(other.LongitudinalWaveAttenuationCoefficient) ||
                !this.ShearWaveAttenuationCoefficient.AreApproximatelyEqual(other.ShearWaveAttenuationCoefficient))
            {
                return false;
            }
            // By this point both sides have a shear velocity or both lack one. Example: null and
            // null gives true, and 3200 against 3200.0 compares the values; 3200 against null
            // already returned false above.
            return !this.ShearWaveVelocity.HasValue || !other.ShearWaveVelocity.HasValue || this.ShearWaveVelocity.Value.AreApproximatelyEqual(other.ShearWaveVelocity.Value);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MaterialSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion IEquatable
    }
}
