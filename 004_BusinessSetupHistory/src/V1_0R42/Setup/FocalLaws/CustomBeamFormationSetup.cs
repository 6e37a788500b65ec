/*
 * Holds only a focus depth for a custom beam formation, compared within AreApproximatelyEqual's
 * tolerance.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R42.Setup.FocalLaws
{
    public class CustomBeamFormationSetup : System.IEquatable<CustomBeamFormationSetup>
    {
        public double FocusDepth;

        public bool Equals(CustomBeamFormationSetup other)
        {
            bool equal = true;
            if (other == null) { return false; }
            if (this == other) { return true; }
            
            return equal &&
                   FocusDepth.AreApproximatelyEqual(other.FocusDepth);
        }

        public override bool Equals(object other)
        {
            return Equals(other as CustomBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            // Every instance hashes to 0, which stays consistent with the tolerance-based Equals.
            return 0;
        }
    }
}
