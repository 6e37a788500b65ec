/*
 * Holds a material's key, longitudinal and optional shear wave velocity, density and two
 * attenuation coefficients. Materials are compared by value, with each number checked within 1e-14
 * through Comparison.AreApproximatelyEqual. Key takes no part in Equals, so two materials that
 * differ only in Key compare equal.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        #region Members
        public string Key;
        public double LongitudinalWaveVelocity;
        public double? ShearWaveVelocity;
        public double Density;
        public double LongitudinalWaveAttenuationCoefficient;
        public double ShearWaveAttenuationCoefficient;

        #endregion

        #region Public methods

        public bool Equals(MaterialSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Rejects when exactly one side has a shear velocity, or when any of the
            // always-present numbers differ.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, 1e-14) ||
                !Comparison.AreApproximatelyEqual(Density, other.Density, 1e-14) ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, 1e-14) ||
                !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, 1e-14))
            {
                return false;
            }

            // Reaching this point means both shear velocities are present or both are absent. Two
            // absent values return true; otherwise the two values themselves decide.
            return !ShearWaveVelocity.HasValue ||
                   !other.ShearWaveVelocity.HasValue ||
                   Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, 1e-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MaterialSetup);
        }

        /// <summary>
        /// Falls back to object's identity-based hash.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
