/*
 * Describes a material's wave velocities, density and attenuation coefficients and compares them
 * within tolerance; Key takes no part in Equals.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R0.Setup
{
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        public string Key;
        public Double LongitudinalWaveVelocity;
        public double? ShearWaveVelocity;
        public Double Density;
        public Double LongitudinalWaveAttenuationCoefficient;
        public Double ShearWaveAttenuationCoefficient;

        public bool Equals(MaterialSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The test !a != !b is true when exactly one side has a shear velocity, which makes
            // the instances unequal; the other four doubles must all match within tolerance.
            if (!ShearWaveVelocity.HasValue != !other.ShearWaveVelocity.HasValue
                || !Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity)
                || !Comparison.AreApproximatelyEqual(Density, other.Density)
                || !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient)
                || !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient))
                return false;

            // Presence already matches here, so two missing values return true at the first test
            // and only two set values reach the tolerance comparison.
            return !ShearWaveVelocity.HasValue
                || !other.ShearWaveVelocity.HasValue
                || Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value);
        }

        public override bool Equals(object other) => Equals(other as MaterialSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
