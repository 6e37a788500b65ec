/*
 * Holds a material's wave velocities, density and attenuation coefficients and compares them
 * within a 1e-14 tolerance. The optional shear velocity must be present on both sides or absent on
 * both. Key takes no part in equality.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R29.Setup
{
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        public string Key;
        public double LongitudinalWaveVelocity;
        /// <summary>
        /// Null stands for no shear velocity, and Equals compares the values only when both sides
        /// have one.
        /// </summary>
        public double? ShearWaveVelocity;
        public double Density;
        public double LongitudinalWaveAttenuationCoefficient;
        public double ShearWaveAttenuationCoefficient;

        public bool Equals(MaterialSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Rejecting a mismatch in presence here lets the final return treat one null side as
            // meaning both are null.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue)
                return false;

            if (!Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, 1e-14) ||
                !Comparison.AreApproximatelyEqual(Density, other.Density, 1e-14) ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, 1e-14) ||
                !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, 1e-14))
            {
                return false;
            }

            // After the presence check, the first two terms are true only when both sides are
            // null; otherwise the two values are compared with the tolerance.
            return !ShearWaveVelocity.HasValue ||
                   !other.ShearWaveVelocity.HasValue ||
                   Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, 1e-14);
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
