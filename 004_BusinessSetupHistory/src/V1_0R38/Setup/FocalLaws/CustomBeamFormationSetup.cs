/*
 * Holds a single focus depth for a custom beam formation, and treats two instances as equal when
 * their depths are approximately equal.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R38.Setup.FocalLaws
{
    public class CustomBeamFormationSetup : IEquatable<CustomBeamFormationSetup>
    {
        public double FocusDepth;

        public bool Equals(CustomBeamFormationSetup other)
        {
            var equal = true;
            
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return equal && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth);
        }

        public override bool Equals(object other)
        {
            return Equals(other as CustomBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash puts every instance in one bucket but keeps equal instances hashing
            // alike, which hashing an approximately compared double could not promise.
            return 0;
        }
    }
}
