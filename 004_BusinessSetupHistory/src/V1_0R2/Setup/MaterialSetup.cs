/*
 * Holds a material's key, longitudinal and optional shear wave velocities, density and two
 * attenuation coefficients, with value equality over the numeric fields. Equals first rejects a
 * mismatch in whether a shear velocity is present, then compares the four non-nullable doubles
 * within 1e-14, and compares shear velocities only when both sides have one.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R2.Setup
{
    /// <summary>
    ///  Use to create Material Setup element
    /// </summary>
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        #region IEquatable implementation

        /// <summary>
        /// Key is not read by Equals, so materials that differ only in Key compare equal.
        /// </summary>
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

            // A material without a shear velocity never equals one that has it, which lets the
            // later check compare values only when both exist.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue)
            {
                return false;
            }
            if (!Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, 1e-14) ||
                !Comparison.AreApproximatelyEqual(Density, other.Density, 1e-14) ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, 1e-14) ||
                !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, 1e-14))
            {
                return false;
            }
            if (ShearWaveVelocity.HasValue && other.ShearWaveVelocity.HasValue &&
                !Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, 1e-14))
            {
                return false;
            }
            return true;
        }

        public override bool Equals(object other)
        {
            return Equals(other as MaterialSetup);
        }

        public override int GetHashCode()
        {
            // ReSharper disable once BaseObjectGetHashCodeCallInGetHashCode
            return base.GetHashCode();
        }
        #endregion
    }
}
