/*
 * Holds a wedge's three offsets and compares two sets with Comparison.AreApproximatelyEqual at its
 * default tolerance, since no tolerance argument is passed.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R34.Setup.PhasedArray
{
	public class PhasedArrayWedgeOffsetSetup : System.IEquatable<PhasedArrayWedgeOffsetSetup>
	{
		public double Primary;

		public double Secondary;

		public double Tertiary;

		/// <summary>
		/// PhasedArrayWedgeSetup and PhasedArrayDualWedgeSetup reach this method when comparing
		/// their Offset.
		/// </summary>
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

			return Comparison.AreApproximatelyEqual(this.Primary, other.Primary) &&
				   Comparison.AreApproximatelyEqual(this.Secondary, other.Secondary) &&
				   Comparison.AreApproximatelyEqual(this.Tertiary, other.Tertiary);
		}


		public override bool Equals(object obj)
		{
			return this.Equals(obj as PhasedArrayWedgeOffsetSetup);
		}


		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
