/*
 * Stores three phased-array wedge offsets and treats two instances as equal when each pair is
 * approximately equal.
 */
using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R17.Setup.PhasedArray
{
	public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
	{
		public double Primary;
		public double Secondary;
		public double Tertiary;

		public bool Equals(PhasedArrayWedgeOffsetSetup other)
		{
			if(other is null)
			{
				return false;
			}

			if(ReferenceEquals(this, other))
			{
				return true;
			}

			// These calls pass no tolerance, so whatever tolerance the two-argument form applies
			// is used here, not the 1e-14 used elsewhere.
			return Comparison.AreApproximatelyEqual(Primary, other.Primary) &&
			       Comparison.AreApproximatelyEqual(Secondary, other.Secondary) &&
			       Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
		}

		public override bool Equals(object obj)
		{
			return obj is PhasedArrayWedgeOffsetSetup setup && Equals(setup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
