/*
 * Holds a material's acoustic properties: wave velocities, density and attenuation coefficients.
 * It compares two materials by these values with the approximate comparison, returning false at
 * the first mismatch.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R36.Setup
{
    public class MaterialSetup : System.IEquatable<MaterialSetup>
    {
        public string Key;
        public double LongitudinalWaveVelocity;
        /// <summary>
        /// Optional; a material without a shear velocity equals only another material without one.
        /// </summary>
        public double? ShearWaveVelocity;
        public double Density;
        public double LongitudinalWaveAttenuationCoefficient;
        public double ShearWaveAttenuationCoefficient;

        public bool Equals(MaterialSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Key is ignored as it doesn't change per se any waves computation

            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue) return false;
            if (!Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity)) return false;
            if (!Comparison.AreApproximatelyEqual(Density, other.Density)) return false;
            if (!Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient)) return false;
            if (!Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient)) return false;

            // Reached only when both sides have a value or both lack one, so two materials without
            // a shear velocity are equal here. ShearWaveAttenuationCoefficient was compared above
            // either way.
            if (ShearWaveVelocity.HasValue && other.ShearWaveVelocity.HasValue) return Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value);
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
