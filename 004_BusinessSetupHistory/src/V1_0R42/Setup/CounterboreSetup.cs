/*
 * Describes a counterbore by its type and its slope offset, width and height. Two counterbores are
 * equal when the types match and the three slope values agree within
 * BusinessSetup.DoublePrecision.
 */
using BaseUtil.Net.Math;
using System;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R42.Setup.Enums;

namespace BusinessSetupHistory.V1_0R42.Setup
{
    public class CounterboreSetup : IEquatable<CounterboreSetup>
    {
        public CounterboreType Type;
        public double SlopeOffset;
        public double SlopeWidth;
        public double SlopeHeight;

        /// <summary>
        /// Null gives false and the same reference gives true before the fields are compared.
        /// </summary>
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

            return this.Type == other.Type &&
                Comparison.AreApproximatelyEqual(this.SlopeOffset, other.SlopeOffset, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(this.SlopeWidth, other.SlopeWidth, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(this.SlopeHeight, other.SlopeHeight, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other)
        {
            return Equals(other as CounterboreSetup);
        }

        /// <summary>
        /// Hashing only Type, which Equals compares exactly, keeps equal objects on equal hash
        /// codes, since the approximately compared doubles may differ slightly between equal
        /// instances.
        /// </summary>
        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }
    }
}
