/*
 * Describes a material by key, wave velocities, density and attenuation coefficients, with the
 * shear velocity optional. Equals compares the numbers with a tolerance. A missing shear velocity
 * only matches another missing one.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        [XmlAttribute]
        public string Key;

        [XmlAttribute]
        public double LongitudinalWaveVelocity;

        /// <summary>
        /// Null means no shear velocity is set. Equals handles it separately from the other
        /// numbers.
        /// </summary>
        public double? ShearWaveVelocity;

        [XmlAttribute]
        public double Density;

        [XmlAttribute]
        public double LongitudinalWaveAttenuationCoefficient;

         [XmlAttribute]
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

            // XOR is true when exactly one side lacks a shear velocity. For example, this null and
            // the other 3200 returns false here, while two nulls pass on.
            if ((ShearWaveVelocity == null) ^ (other.ShearWaveVelocity == null))
            {
                return false;
            }

            // All four always-present numbers must match within tolerance before the optional
            // value is examined.
            if (!(this.LongitudinalWaveVelocity.AreApproximatelyEqual(other.LongitudinalWaveVelocity)
                  && this.Density.AreApproximatelyEqual(other.Density)
                  && this.LongitudinalWaveAttenuationCoefficient.AreApproximatelyEqual(other.LongitudinalWaveAttenuationCoefficient)
                  && this.ShearWaveAttenuationCoefficient.AreApproximatelyEqual(other.ShearWaveAttenuationCoefficient)))
            {
                return false;
            }

            // Execution reaches here only when both values are null or both are set, so the value
            // comparison runs only in the second case.
            if (this.ShearWaveVelocity != null && other.ShearWaveVelocity!=null)
            {
                if (!this.ShearWaveVelocity.Value.AreApproximatelyEqual(other.ShearWaveVelocity.Value))
                {
                    return false;
                }
            }

            return true;

        }

        public override bool Equals(object other)
        {
            return this.Equals(other as MaterialSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
