/*
 * Holds a material's acoustic properties and compares two materials by those numbers only. Key
 * takes no part in Equals, so materials with different keys but matching values are equal.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R25.Setup
{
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
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // A shear velocity that is present on one side and absent on the other makes the
            // materials unequal at once. When both are null, the later shear check is skipped.
            if ((ShearWaveVelocity != null && other.ShearWaveVelocity == null) ||
                (ShearWaveVelocity == null && other.ShearWaveVelocity != null))
                return false;

            if (!Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity) ||
                !Comparison.AreApproximatelyEqual(Density, other.Density) ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient) ||
                !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient))
                return false;

            // Reached only after the other four numbers match. The shear velocities are compared
            // approximately only when both have a value.
            if (ShearWaveVelocity != null && other.ShearWaveVelocity != null &&
                !Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value))
                return false;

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
