/*
 * Describes a material's wave velocities, density and attenuation coefficients, and compares them
 * within DoublePrecision; Key takes no part in equality.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R28.Setup
{
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        public string Key;
        public double LongitudinalWaveVelocity;
        /// <summary>
        /// Nullable: a material without a shear velocity equals only another material without one.
        /// </summary>
        public double? ShearWaveVelocity;
        public double Density;
        public double LongitudinalWaveAttenuationCoefficient;
        public double ShearWaveAttenuationCoefficient;

        public bool Equals(MaterialSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Rejects first on any mismatch in whether a shear velocity is present, or in the four
            // always-present values. The final step then only has to handle the shear velocity
            // itself.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, BusinessSetup.DoublePrecision) ||
                !Comparison.AreApproximatelyEqual(Density, other.Density, BusinessSetup.DoublePrecision) ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, BusinessSetup.DoublePrecision) ||
                !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, BusinessSetup.DoublePrecision))
            {
                return false;
            }

            // Example: with both shear velocities null this returns true; with both set to 3200
            // the two values are compared.
            return
                !ShearWaveVelocity.HasValue || // Both don't have value because of previous check
                Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other) => Equals(other as MaterialSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
