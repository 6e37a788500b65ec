/*
 * Describes a material by key, longitudinal and optional shear velocity, density and two
 * attenuation coefficients, and compares two materials within 1e-14. Key takes no part in
 * equality. GetHashCode is the reference-based one inherited from object.
 */
using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R42.Setup
{
    /// <summary>
    /// isOk: 2021-08-11.
    /// </summary>
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        public string Key;
        public double LongitudinalWaveVelocity;
        public double? ShearWaveVelocity;
        public double Density;
        public double LongitudinalWaveAttenuationCoefficient;
        public double ShearWaveAttenuationCoefficient;

        public bool Equals(MaterialSetup other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            // Presence of a shear velocity must agree before any value is compared, so one side
            // null with the other set returns false immediately.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue)
                return false;

            if (!Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, 1e-14))
                return false;

            if (!Comparison.AreApproximatelyEqual(Density, other.Density, 1e-14))
                return false;

            if (!Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, 1e-14))
                return false;

            if (!Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, 1e-14))
                return false;

            // Both sides are now null or both are set. Two nulls return true through the first two
            // terms. Two set values, for example 3200.0 and 3200.0, reach the tolerant comparison
            // at 1e-14.
            return !ShearWaveVelocity.HasValue || !other.ShearWaveVelocity.HasValue || Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, 1e-14);
        }

        public override bool Equals(object other)
        {
            // A null argument, or one that is not a MaterialSetup, becomes null under the as cast
            // and compares unequal.
            return Equals(other as MaterialSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
