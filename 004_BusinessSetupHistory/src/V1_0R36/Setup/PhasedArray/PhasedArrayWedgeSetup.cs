/*
 * Holds phased-array wedge data: a wedge's identification strings, angle, dimensions, pocket depth
 * and velocity, plus a nested setup of three offsets. Both classes compare by value. The wedge
 * compares its doubles within 1e-14, its strings through object.Equals, and its offset through the
 * offset class's own Equals.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R36.Setup.PhasedArray
{
	public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
	{
		public double Primary;
		public double Secondary;
		public double Tertiary;

		public bool Equals(PhasedArrayWedgeOffsetSetup other)
		{
			if(other == null)
				return false;

			if(this == other)
				return true;

			// These calls pass no tolerance, so the offsets use the default of
			// Comparison.AreApproximatelyEqual rather than the 1e-14 used elsewhere.
			return (Comparison.AreApproximatelyEqual(Primary, other.Primary)
				&& Comparison.AreApproximatelyEqual(Secondary, other.Secondary)
				&& Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary));
		}

		public override bool Equals(object obj)
		{
			return obj is PhasedArrayWedgeOffsetSetup && Equals((PhasedArrayWedgeOffsetSetup)obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class PhasedArrayWedgeSetup : IEquatable<PhasedArrayWedgeSetup>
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
		/// <summary>
		/// May be null. A null offset equals only another null offset, because object.Equals
		/// handles nulls before it calls PhasedArrayWedgeOffsetSetup.Equals.
		/// </summary>
		public PhasedArrayWedgeOffsetSetup Offset;

		public bool Equals(PhasedArrayWedgeSetup other)
		{
			if(other == null)
				return false;

			if(this == other)
				return true;

			return (Equals(Model, other.Model)
				&& Equals(Serie, other.Serie)
				&& Equals(SerialNumber, other.SerialNumber)
				&& Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14)
				&& Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14)
				&& Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
				&& Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
				&& Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, 1e-14)
				&& Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14)
				&& Equals(Offset, other.Offset));
		}

		public override bool Equals(object obj)
		{
			return obj is PhasedArrayWedgeSetup && Equals((PhasedArrayWedgeSetup)obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

}
