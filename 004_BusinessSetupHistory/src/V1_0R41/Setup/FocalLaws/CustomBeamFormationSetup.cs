/*
 * Holds only a focus depth for a custom beam formation. Equals compares it with the
 * Comparison.AreApproximatelyEqual overload that takes no tolerance argument, unlike the explicit
 * 1e-14 used elsewhere.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R41.Setup.FocalLaws
{
    public class CustomBeamFormationSetup : IEquatable<CustomBeamFormationSetup>
    {
        public double FocusDepth;

        public bool Equals(CustomBeamFormationSetup other)
        {
            bool result = true;
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return result 
                && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth);
        }

        public override bool Equals(object other)
        {
            return Equals(other as CustomBeamFormationSetup);
        }

        /// <summary>
        /// A constant 0 keeps the hash consistent with the approximate comparison, but it places
        /// every instance in the same hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }
    }
}
