/*
 * Describes a phased-array wedge by its identification strings, angle, dimensions, pocket depth,
 * velocity and an offset. Two wedges are equal when the strings match exactly, the six doubles
 * match approximately and the offsets match through PhasedArrayWedgeOffsetSetup.Equals.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R23.Setup.PhasedArray
{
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
		public PhasedArrayWedgeOffsetSetup Offset;

		public bool Equals(PhasedArrayWedgeSetup other)
        {
	        if (ReferenceEquals(null, other)) return false;
	        if (ReferenceEquals(this, other)) return true;
	        // Every reference comparison goes through static object.Equals, so Model, Serie,
	        // SerialNumber and Offset may each be null, and two nulls match.
	        return Equals(Model, other.Model) && Equals(Serie, other.Serie) && Equals(SerialNumber, other.SerialNumber) && 
	               Comparison.AreApproximatelyEqual(Angle, other.Angle) && Comparison.AreApproximatelyEqual(Height, other.Height) &&
	               Comparison.AreApproximatelyEqual(Length, other.Length) && Comparison.AreApproximatelyEqual(Width, other.Width) &&
	               Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth) && Comparison.AreApproximatelyEqual(Velocity, other.Velocity) && 
	               Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
	        return Equals(obj as PhasedArrayWedgeSetup);
        }

        public override int GetHashCode()
        {
	        return base.GetHashCode();
        }
    }
}
