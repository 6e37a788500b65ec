/*
 * Holds only a focus depth and compares two custom formations by that value. Because no tolerance
 * is passed, AreApproximatelyEqual uses its default tolerance.
 */
using BaseUtil.Net.Math;
using System;


namespace BusinessSetupHistory.V1_0R46.Setup.FocalLaws
{
    public class CustomBeamFormationSetup : IEquatable<CustomBeamFormationSetup>
    {
        public double FocusDepth;

        #region Equals Code ...

        public bool Equals(CustomBeamFormationSetup other)
        {
            bool result = true;

            if (other == null)
                return false;

            if (this == other)
                return true;

            result &= FocusDepth.AreApproximatelyEqual(other.FocusDepth);
            return result;
        }

        public override bool Equals(object other)
        {
            return Equals(other as CustomBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash keeps equal setups hashing alike, since depths that match within
            // tolerance need not give equal hashes.
            return 0;
        }

        #endregion
    }
}
