/*
 * Holds a single focus depth for a custom beam formation. Equals uses the overload of
 * Comparison.AreApproximatelyEqual without a tolerance argument, so the tolerance is whatever that
 * overload uses rather than the 1e-14 passed elsewhere here.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R50.Setup.FocalLaws
{
    public class CustomBeamFormationSetup : IEquatable<CustomBeamFormationSetup>
    {
        public double FocusDepth; //specified in the location where defects are expected 

        public bool Equals(CustomBeamFormationSetup other)
        {
            bool equals = true;
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            equals &= Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth);

            return equals;
        }

        public override bool Equals(object other)
        {
            return Equals(other as CustomBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }
}
