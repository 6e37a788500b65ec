/*
 * Holds the focus depth of a custom beam formation and compares it approximately.
 */
namespace BusinessSetupHistory.V1_0R49.Setup.FocalLaws
{
    using BaseUtil.Net.Math;
    using System;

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

            // This uses the overload without a tolerance argument, so the library default applies
            // rather than the 1e-14 passed elsewhere.
            result &= Comparison.AreApproximatelyEqual(this.FocusDepth, other.FocusDepth);

            return result;
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as CustomBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            // Constant hash, consistent with Equals.
            return 0;
        }
    }
}
