/*
 * Holds the focus depth of a custom beam formation and compares it using
 * Comparison.AreApproximatelyEqual with that method's default tolerance.
 */
using BusinessSetupHistory.V1_0R37.Setup.Enums;
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R37.Setup.FocalLaws
{
    public class CustomBeamFormationSetup : IEquatable<CustomBeamFormationSetup>
    {
        public double FocusDepth;

        public bool Equals(CustomBeamFormationSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            var comparison = Comparison.AreApproximatelyEqual(
                FocusDepth, other.FocusDepth);
            return comparison;
        }

        public override bool Equals(object other)
        {
            return Equals(other as CustomBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash keeps approximately equal instances in the same bucket; every
            // instance hashes to 0, so hashed lookups rely on Equals alone.
            return 0;
        }
    }
}
