/*
 * Holds the primary, secondary and tertiary offsets of a phased-array wedge, and treats two
 * offsets as equal when all three match approximately. PhasedArrayWedgeSetup uses it to compare
 * wedge offsets.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R23.Setup.PhasedArray
{
	public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
	{
		public double Primary;
		public double Secondary;
		public double Tertiary;

		public bool Equals(PhasedArrayWedgeOffsetSetup other)
        {
	        if (ReferenceEquals(null, other)) return false;
	        if (ReferenceEquals(this, other)) return true;
	        return Comparison.AreApproximatelyEqual(Primary, other.Primary) && Comparison.AreApproximatelyEqual(Secondary, other.Secondary) && Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(object obj)
        {
	        // For any other type, obj as PhasedArrayWedgeOffsetSetup yields null, which the typed
	        // Equals rejects.
	        return Equals(obj as PhasedArrayWedgeOffsetSetup);
        }

        public override int GetHashCode()
        {
	        return base.GetHashCode();
        }
    }
}
