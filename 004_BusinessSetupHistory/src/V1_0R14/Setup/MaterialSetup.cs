/*
 * Describes a material by wave velocities, density and attenuation coefficients, with the shear
 * wave velocity optional. Equals compares the numbers within BusinessSetup.DoublePrecision and
 * leaves Key out, so materials with different keys but equal values compare equal.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R14.Setup
{
    public class MaterialSetup:System.IEquatable<MaterialSetup>        
    {
        #region Fields

        public string Key;

        public double LongitudinalWaveVelocity;

        public double? ShearWaveVelocity;

        public double Density;

        public double LongitudinalWaveAttenuationCoefficient;

        public double ShearWaveAttenuationCoefficient;
        #endregion

        #region IEquatable Implement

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

            // The HasValue check comes first, so the final comparison sees both values present or
            // both absent. Example: null against 3200 is rejected here. 3200 against 3200 reaches
            // the final step and is compared. Null against null returns true.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue
                || !Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, BusinessSetup.DoublePrecision)
                || !Comparison.AreApproximatelyEqual(Density, other.Density, BusinessSetup.DoublePrecision)
                || !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, BusinessSetup.DoublePrecision)
                || !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, BusinessSetup.DoublePrecision))
            {
                return false;
            }

            return
                !ShearWaveVelocity.HasValue ||
                !other.ShearWaveVelocity.HasValue ||
                Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, BusinessSetup.DoublePrecision);
        }
        #endregion

        #region Object Overrides
        public override bool Equals(object other)
        {
            return Equals(other as MaterialSetup);
        }

        /// <summary>
        /// Get the hash code of the object.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        #endregion

        
    }
}
