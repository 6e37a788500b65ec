/*
 * Describes a material's acoustic properties and compares them by value, matching each double
 * within 1e-14 and handling the optional shear wave velocity separately.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R47.Setup
{
    /// <summary>
    /// Class that contains a material setup
    /// </summary>
    public class MaterialSetup : System.IEquatable<MaterialSetup>
    { 
        /// <summary>
        /// <para></para>
        /// Material identification <para></para>
        /// </summary>
        public string Key;
        
        public double LongitudinalWaveVelocity;
        
        /// <summary>
        /// Null means no shear velocity; Equals treats null as different from any value.
        /// </summary>
        public double? ShearWaveVelocity;
        
        public double Density;
        
        public double LongitudinalWaveAttenuationCoefficient;
        
        public double ShearWaveAttenuationCoefficient;
        
        /// <summary>
        /// Key is not compared, so materials with different keys but matching values are equal.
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

            // First rejects a mismatch in whether shear velocity is set, or any non-nullable
            // double outside tolerance; for example, null against 3240.0 returns false here.
            if((ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue) ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, 0.00000000000001) ||
                !Comparison.AreApproximatelyEqual(Density, other.Density, 0.00000000000001) ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, 0.00000000000001) ||
                !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, 0.00000000000001))
            {
                return false;
            }

            // Reached only when both values are set or both are null; if both are set, the values
            // are compared, and if both are null, the method falls through to true.
            if (ShearWaveVelocity.HasValue && other.ShearWaveVelocity.HasValue)
            {
                return Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, 0.00000000000001);
            }

            return true;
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
