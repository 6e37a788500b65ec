/*
 * Holds a material's key, longitudinal and optional shear wave velocity, density, and two
 * attenuation coefficients. Equals compares the velocities, density and attenuation coefficients
 * within the tolerance 1e-14. Before any number is checked, the shear velocity must be present on
 * both materials or absent on both.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R34.Setup
{
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        public string Key;
        public double LongitudinalWaveVelocity;
        /// <summary>
        /// Null means no shear velocity is given. The presence check in Equals runs before any
        /// value check.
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

            // A shear velocity set on one side and null on the other makes the materials unequal,
            // whatever the other values are.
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

            // The presence check has already run, so here both shear velocities are null (result
            // true) or both are set (their values are compared). For example, 3200.0 vs 3200.0 is
            // true.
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
