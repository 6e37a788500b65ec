/*
 * Holds a material's key, velocities, density and attenuation coefficients, and compares the
 * numeric values within 1e-14.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R12.Setup
{
    public class MaterialSetup : System.IEquatable<MaterialSetup>
    {
        public string Key;
        public double LongitudinalWaveVelocity;
        public double? ShearWaveVelocity;
        public double Density;
        public double LongitudinalWaveAttenuationCoefficient;

        public double ShearWaveAttenuationCoefficient;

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

            // Presence of ShearWaveVelocity must match first, so one set and one null is unequal.
            // Key takes no part in the comparison.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, 1e-14)
                || !Comparison.AreApproximatelyEqual(Density, other.Density, 1e-14)
                || !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, 1e-14)
                || !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, 1e-14))
            {
                return false;
            }

            // This point is reached only when presence matches. Two nulls return true here, while
            // two set values are compared, so 3200 and 3200.5 give false.
            return !ShearWaveVelocity.HasValue
                   || !other.ShearWaveVelocity.HasValue
                   || Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, 1e-14);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as MaterialSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
