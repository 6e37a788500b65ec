/*
 * Holds the three offsets of a conventional wedge and compares them pairwise within tolerance;
 * ConventionalWedgeSetup calls this comparison for its Offset field.
 */
using System;
using BaseUtil.Net.Math;

//******************************************************************************
namespace BusinessSetupHistory.V1_0R3.Setup.Conventional
{
    public class ConventionalWedgeOffsetSetup : IEquatable<ConventionalWedgeOffsetSetup>
    {
        #region Methods

        public bool Equals(ConventionalWedgeOffsetSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All three pairs must pass Comparison.AreApproximatelyEqual. The && chain stops at
            // the first pair that fails, so Secondary and Tertiary are not examined once Primary
            // already differs.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary) 
                && Comparison.AreApproximatelyEqual(Secondary, other.Secondary) 
                && Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(object other)
        {
            return other is ConventionalWedgeOffsetSetup && this.Equals(other as ConventionalWedgeOffsetSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Fields

        public double Primary;
        public double Secondary;
        public double Tertiary;
    #endregion
    }
}
