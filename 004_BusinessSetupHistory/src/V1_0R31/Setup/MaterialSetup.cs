using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R31.Setup
{
    /// <summary>
    /// Material properties. Key takes no part in equality, and the measured values compare with
    /// tolerance.
    /// </summary>
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        /// <summary>
        /// Material unique identifier
        /// </summary>
        public string Key;
        /// <summary>
        /// Longitudinal wave velocity in the material (m/s)
        /// </summary>
        public double LongitudinalWaveVelocity;
        /// <summary>
        /// Shear wave velocity in the material (m/s)
        /// </summary>
        public double? ShearWaveVelocity;
        /// <summary>
        /// Mass density of the material (kg/m2)
        /// </summary>
        public double Density;
        /// <summary>
        /// Longitudinal wave attenuation coefficient in the material (dB/mm)
        /// </summary>
        public double LongitudinalWaveAttenuationCoefficient;
        /// <summary>
        /// Shear wave attenuation coefficient in the material (db/mm)
        /// </summary>
        public double ShearWaveAttenuationCoefficient;

        /// <summary>
        /// Compares material properties
        /// </summary>
        /// <param name="other"> Object to compare with</param>
        /// <returns>True if all of the public properties are equals in the setup object</returns>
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

            // Verify DoubleNullable
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue ||
                !LongitudinalWaveVelocity.AreApproximatelyEqual(other.LongitudinalWaveVelocity) ||
                !Density.AreApproximatelyEqual(other.Density) ||
                !LongitudinalWaveAttenuationCoefficient.AreApproximatelyEqual(other.LongitudinalWaveAttenuationCoefficient) ||
                !ShearWaveAttenuationCoefficient.AreApproximatelyEqual(other.ShearWaveAttenuationCoefficient))
            {
                return false;
            }
            // Here both shear velocities have a value or both lack one, so only the both-present
            // case needs a comparison. Both absent counts as equal.
            return !ShearWaveVelocity.HasValue || !other.ShearWaveVelocity.HasValue || ShearWaveVelocity.Value.AreApproximatelyEqual(other.ShearWaveVelocity.Value);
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
