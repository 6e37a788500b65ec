/*
 * Holds one material's acoustic properties and decides whether two materials match. Each double
 * must agree within a tolerance of 1e-14, and the optional shear velocity must be present on both
 * sides or absent on both. Key takes no part in the comparison.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R20.Setup
{
    public class MaterialSetup: IEquatable<MaterialSetup>
    {
        public string Key;
        public double LongitudinalWaveVelocity;
        /// <summary>
        /// Null stands for a material with no shear wave velocity. Equals treats null on one side
        /// only as a mismatch, before any number is compared.
        /// </summary>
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

            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue)
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, 1e-14))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(Density, other.Density, 1e-14))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, 1e-14))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, 1e-14))
            {
                return false;
            }

            // Reached only when both sides agree on HasValue, so either both are null and the
            // check is skipped, or both are set and compared.
            if (ShearWaveVelocity.HasValue && other.ShearWaveVelocity.HasValue
                                           && !Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, 1e-14))
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object other)
        {
            // The as cast turns a non-MaterialSetup argument into null, which the typed overload
            // answers with false.
            return Equals(other as MaterialSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
