/*
 * Holds a single wedge's identity strings, dimensions, pocket depth, sound velocity and offset.
 * Two wedges are compared by value: strings through static object.Equals, the six doubles within
 * 1e-14, and Offset through its own Equals.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R34.Setup.PhasedArray
{
	public class PhasedArrayWedgeSetup : System.IEquatable<PhasedArrayWedgeSetup>
	{
		public string Model;

		public string Serie;

		public string SerialNumber;

		public double Angle;

		public double Height;

		public double Length;

		public double Width;

		public double PocketDepth;

		public double Velocity;

		public PhasedArrayWedgeOffsetSetup Offset;

		public bool Equals(PhasedArrayWedgeSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return Equals(this.Model, other.Model) &&
				   Equals(this.Serie, other.Serie) &&
				   Equals(this.SerialNumber, other.SerialNumber) &&
				   Comparison.AreApproximatelyEqual(this.Angle, other.Angle, 1e-14) &&
				   Comparison.AreApproximatelyEqual(this.Height, other.Height, 1e-14) &&
				   Comparison.AreApproximatelyEqual(this.Length, other.Length, 1e-14) &&
				   Comparison.AreApproximatelyEqual(this.Width, other.Width, 1e-14) &&
				   Comparison.AreApproximatelyEqual(this.PocketDepth, other.PocketDepth, 1e-14) &&
				   Comparison.AreApproximatelyEqual(this.Velocity, other.Velocity, 1e-14) &&
				   Equals(this.Offset, other.Offset);
		}


		public override bool Equals(object obj)
		{
			// PhasedArrayDualWedgeSetup is an unrelated type, so the as cast yields null and a
			// single wedge never equals a dual one.
			return this.Equals(obj as PhasedArrayWedgeSetup);
		}


		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
