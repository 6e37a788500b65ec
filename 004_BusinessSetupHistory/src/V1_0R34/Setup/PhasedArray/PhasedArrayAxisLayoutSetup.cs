/*
 * Holds the geometry of one axis of a transducer's element layout and compares two layouts by
 * value: the layout type and element count exactly, and the four lengths within a 1e-14 tolerance.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R34.Setup.Enums;

namespace BusinessSetupHistory.V1_0R34.Setup.PhasedArray
{
	public class PhasedArrayAxisLayoutSetup : System.IEquatable<PhasedArrayAxisLayoutSetup>
	{
		public PhasedArrayAxisLayoutType Type;

		public double CasingLength;

		public double ElementGap;

		public double ElementLength;

		public int ElementQuantity;

		public double ReferencePoint;

		public bool Equals(PhasedArrayAxisLayoutSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// A mismatch in any one field makes the layouts unequal: 16 and 32 elements differ
			// even when all the lengths match.
			return Type.Equals(other.Type) &&
				   Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14) &&
				   Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14) &&
				   Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14) &&
				   ElementQuantity.Equals(other.ElementQuantity) &&
				   Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
		}


		public override bool Equals(object obj)
		{
			return this.Equals(obj as PhasedArrayAxisLayoutSetup);
		}


		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
