/*
 * Describes a counterbore by type and by slope offset, width and height; two are equal when the
 * type matches exactly and each slope value agrees within BusinessSetup.DoublePrecision.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R1.Setup
{
    public class CounterboreSetup : IEquatable<CounterboreSetup>
    {
        public Enums.CounterboreType Type;
        public double SlopeOffset;
        public double SlopeWidth;
        public double SlopeHeight;

        public bool Equals(CounterboreSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Type == other.Type &&
                   Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset,
                       BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth,
                       BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight,
                       BusinessSetup.DoublePrecision);
        }

        /// <summary>
        /// An argument that is not a counterbore becomes null and compares unequal.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as CounterboreSetup);
        }

        /// <summary>
        /// Only Type feeds the hash because it is the sole field compared exactly, while the slope
        /// values may differ slightly between equal instances.
        /// </summary>
        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }
    }
}
