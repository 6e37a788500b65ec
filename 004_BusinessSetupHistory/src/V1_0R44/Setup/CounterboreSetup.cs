/*
 * Describes a counterbore by its type and three slope dimensions and compares two of them field by
 * field, the enum exactly and the dimensions with a 1E-14 tolerance.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R44.Setup.Enums;

namespace BusinessSetupHistory.V1_0R44.Setup
{
    public class CounterboreSetup : IEquatable<CounterboreSetup>
    {
        public CounterboreType Type;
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
            return Type == other.Type
                   && SlopeOffset.AreApproximatelyEqual(other.SlopeOffset, 1E-14)
                   && SlopeWidth.AreApproximatelyEqual(other.SlopeWidth, 1E-14)
                   && SlopeHeight.AreApproximatelyEqual(other.SlopeHeight, 1E-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as CounterboreSetup);
        }

        public override int GetHashCode()
        {
            // Only Type is hashed, because the doubles are matched with a tolerance; counterbores
            // differing only in slope dimensions share a hash.
            return Type.GetHashCode();
        }
    }
}
