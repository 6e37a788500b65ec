/*
 * Material properties: velocities, density and attenuation coefficients, with an optional
 * shear-wave velocity, all compared approximately. Key takes no part in equality, so two materials
 * with different keys but the same values are equal.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R43.Setup {
    public class MaterialSetup:IEquatable<MaterialSetup> {
        public string Key;
        public double LongitudinalWaveVelocity;
        public double? ShearWaveVelocity;
        public double Density;
        public double LongitudinalWaveAttenuationCoefficient;
        public double ShearWaveAttenuationCoefficient;

        public bool Equals(MaterialSetup other) {
            if (other == null) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            // Both sides must agree on whether a shear-wave velocity is present before any value
            // is read, so a material with one and a material without one are never equal.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity) ||
                !Comparison.AreApproximatelyEqual(Density, other.Density) ||
                !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient) ||
                !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient)) {
                return false;
            }

            // Presence already agrees at this point. The result is therefore true when both lack a
            // shear velocity, and otherwise depends on comparing the two values; for example, 3230
            // against 3230 returns true.
            return !ShearWaveVelocity.HasValue ||
                   !other.ShearWaveVelocity.HasValue ||
                   Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value);
        }

        public override bool Equals(object other) {
            return Equals(other as MaterialSetup);
        }
        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
