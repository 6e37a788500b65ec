/*
 * Holds a material's key, wave velocities, density and attenuation coefficients, and compares two
 * materials. The key is not part of the comparison.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R3.Setup
{
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        public string Key;
        public double LongitudinalWaveVelocity;
        /// <summary>
        /// Optional. A material with a shear velocity never equals one without it, while two
        /// materials that both lack it skip the shear comparison.
        /// </summary>
        public double? ShearWaveVelocity;
        public double Density;
        public double LongitudinalWaveAttenuationCoefficient;
        public double ShearWaveAttenuationCoefficient;

        /// <summary>
        ///     Override Equals method.
        /// </summary>
        /// <param name="other"> MaterialSetup reference.</param>
        public bool Equals(MaterialSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // This first check rejects a pair where only one side has a shear velocity. It then
            // requires every non-optional double to match within BusinessSetup.DoublePrecision.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, BusinessSetup.DoublePrecision) ||
                !Comparison.AreApproximatelyEqual(Density, other.Density, BusinessSetup.DoublePrecision) ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, BusinessSetup.DoublePrecision) ||
                !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, BusinessSetup.DoublePrecision))
                return false;

            // At this point both sides either have or lack a shear velocity, so the value is
            // compared only when both have it. For example, null and null are equal, and 3200 and
            // 3200 are equal.
            return !ShearWaveVelocity.HasValue ||
                !other.ShearWaveVelocity.HasValue ||
                Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, BusinessSetup.DoublePrecision);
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
