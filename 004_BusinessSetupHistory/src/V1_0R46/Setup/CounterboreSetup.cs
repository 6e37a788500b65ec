/*
 * Describes a counterbore by its type and by the offset, width and height of its slope, compared
 * by value with a 1e-14 tolerance on the slope sizes.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R46.Setup.Enums;

namespace BusinessSetupHistory.V1_0R46.Setup
{
    public class CounterboreSetup : IEquatable<CounterboreSetup>
    {
        public CounterboreType Type;
        public double SlopeOffset;
        public double SlopeWidth;
        public double SlopeHeight;
        
        /// <summary>
        /// Return true if objects are equals
        /// </summary>
        /// <param name="other"></param>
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
                   Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset, 1e-14) &&
                   Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth, 1e-14) &&
                   Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight, 1e-14);
        }

        public override bool Equals(object other)
        {
            // An argument of another type casts to null, and the typed overload returns false for
            // it.
            var p = other as CounterboreSetup;
            return Equals(p);
        }

        public override int GetHashCode()
        {
            // Only Type is hashed because it is the one field compared exactly. Hashing the slopes
            // could put approximately equal counterbores on different hash codes.
            return Type.GetHashCode();
        }
    }
}
