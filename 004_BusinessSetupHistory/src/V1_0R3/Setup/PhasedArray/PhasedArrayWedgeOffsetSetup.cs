/*
 * Holds the three offsets of a phased-array wedge and compares them pairwise within tolerance;
 * PhasedArrayWedgeSetup reaches this comparison through its Offset field.
 */
using System;
using BaseUtil.Net.Math;

//******************************************************************************
namespace BusinessSetupHistory.V1_0R3.Setup.PhasedArray
{
    public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        #region Methods

        public bool Equals(PhasedArrayWedgeOffsetSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All three pairs must pass Comparison.AreApproximatelyEqual, and evaluation stops at
            // the first pair that fails.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary)
                && Comparison.AreApproximatelyEqual(Secondary, other.Secondary)
                && Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(object obj)
        {
            // The type test turns null and any other type into false before the typed comparison.
            return obj is PhasedArrayWedgeOffsetSetup && this.Equals(obj as PhasedArrayWedgeOffsetSetup);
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
