/*
 * Holds a material's key, wave velocities, density and attenuation coefficients, where the shear
 * wave velocity is optional. Equality compares the physical values within 1e-14 and ignores Key.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R35.Setup
{
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        public string Key;
        public double LongitudinalWaveVelocity;
        /// <summary>
        /// May be null. Equality treats null as a separate state, not as zero.
        /// </summary>
        public double? ShearWaveVelocity;
        public double Density;
        public double LongitudinalWaveAttenuationCoefficient;
        public double ShearWaveAttenuationCoefficient;

        public bool Equals(MaterialSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // A setup with a shear velocity never equals one without it. This means the later
            // check only has to handle the case where both are present.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, 1e-14) ||
                !Comparison.AreApproximatelyEqual(Density, other.Density, 1e-14) ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, 1e-14) ||
                !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, 1e-14))
                return false;

            // When both are null, the shear velocity is skipped and the checks above decide, so
            // true is returned.
            if (ShearWaveVelocity.HasValue && other.ShearWaveVelocity.HasValue)
            {
                if (!Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, 1e-14))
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
            return base.GetHashCode();
        }
    }
}
