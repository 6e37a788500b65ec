/*
 * Holds a wedge offset along three axes and compares two offsets component by component. It calls
 * Comparison.AreApproximatelyEqual without an explicit tolerance, so the library's default
 * tolerance applies rather than the 1e-14 used by the wedge classes that embed it.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R32.Setup.PhasedArray
{
    public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        #region Properties

        public double Primary;
        public double Secondary;
        public double Tertiary;
        #endregion

        #region Public functions

        public bool Equals(PhasedArrayWedgeOffsetSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            { return true; }

            return Comparison.AreApproximatelyEqual(Primary, other.Primary) && Comparison.AreApproximatelyEqual(Secondary, other.Secondary) &&
                   Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(object obj)
        {
            // A null or foreign object becomes null through the as cast and yields false.
            PhasedArrayWedgeOffsetSetup offset = obj as PhasedArrayWedgeOffsetSetup;
            return offset != null && Equals(offset);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

    }
}
