/*
 * Holds a material's key, wave velocities, density and attenuation coefficients; Equals compares
 * the numeric fields within BusinessSetup.DoublePrecision.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R1.Setup
{
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        public string Key;
        public double LongitudinalWaveVelocity;
        /// <summary>
        /// Optional; when it is set on one side it must also be set on the other for two materials
        /// to be equal.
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

            // Differing presence of ShearWaveVelocity fails first, so past this check either both
            // sides have a value or both lack one.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue || 
                !Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, BusinessSetup.DoublePrecision) ||
                !Comparison.AreApproximatelyEqual(Density, other.Density, BusinessSetup.DoublePrecision) || 
                !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, BusinessSetup.DoublePrecision) ||
                !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, BusinessSetup.DoublePrecision))
            {
                return false;
            }

            // Both lacking a value counts as equal, and the values are compared only when both
            // have one. For example, null against null is true, while 3200 against 3200 goes
            // through the tolerance test.
            return !ShearWaveVelocity.HasValue || !other.ShearWaveVelocity.HasValue ||
                   Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value,
                       BusinessSetup.DoublePrecision);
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
