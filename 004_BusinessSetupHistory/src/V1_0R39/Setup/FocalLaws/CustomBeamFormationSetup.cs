/*
 * Holds just a focus depth for a custom beam formation and gives it value equality, comparing the
 * depth through Comparison.AreApproximatelyEqual at that library's default tolerance, since no
 * tolerance argument is passed.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup.FocalLaws
{
    public class CustomBeamFormationSetup : IEquatable<CustomBeamFormationSetup>
    {
        #region Public Methods
        public bool Equals(CustomBeamFormationSetup other)
        {
            bool allClauseValidation = true;

            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            allClauseValidation &= Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth);

            return allClauseValidation;
        }

        public override bool Equals(Object other)
        {
            return Equals(other as CustomBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash keeps the contract with the tolerance-based Equals, because any two
            // equal instances share it, at the cost of putting every instance in the same hash
            // bucket.
            return 0;
        }
        #endregion

        #region Public Fields
        public double FocusDepth;
        #endregion
    }
}
