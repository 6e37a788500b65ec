/*
 * Describes a material by its wave velocities, density and attenuation coefficients, and defines
 * tolerant equality over them. Each double is compared through Comparison.AreApproximatelyEqual at
 * 1e-14. Key takes no part in the comparison.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R13.Setup
{
    /// <summary>
    /// Material setup history
    /// </summary>
    [Serializable]
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        public string Key;
        public double LongitudinalWaveVelocity;
        public double? ShearWaveVelocity;
        public double Density;
        public double LongitudinalWaveAttenuationCoefficient;
        public double ShearWaveAttenuationCoefficient;

        /// <inheritdoc/>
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

            // The presence of ShearWaveVelocity is checked first, so later code only sees both
            // null or both set. For example, null against 3200 fails here before any value is
            // read.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, 1e-14) ||
                !Comparison.AreApproximatelyEqual(Density, other.Density, 1e-14) ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, 1e-14) ||
                !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, 1e-14))
            {
                return false;
            }

            // After the presence check, reaching this point means both values are null, which
            // counts as equal.
            if (ShearWaveVelocity == null || other.ShearWaveVelocity == null)
            {
                return true;
            }

            return Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, 1e-14);
        }

        /// <inheritdoc/>
        public override bool Equals(object other)
        {
            return Equals(other as MaterialSetup);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
