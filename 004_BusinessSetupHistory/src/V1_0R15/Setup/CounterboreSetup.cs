/*
 * Holds one counterbore's type and slope dimensions and decides value equality for them. Type must
 * match exactly, while the three slope values need only agree within 1E-14 through the library
 * comparison.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R15.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R15.Setup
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
                   && Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset,
                       1E-14)
                   && Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth,
                       1E-14)
                   && Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight,
                       1E-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as CounterboreSetup);
        }

        /// <summary>
        /// Only Type is hashed because the doubles match within a tolerance; two equal counterbores
        /// always share Type, so they always share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }
    }
}
