/*
 * Describes a single phased-array wedge: identifying strings, angle, dimensions, pocket depth,
 * velocity and a nested offset. Equals compares the strings and the offset through the static
 * object.Equals, which accepts two nulls, and the doubles through
 * Comparison.AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R28.Setup.PhasedArray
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
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }
                
            // Strings compare by value and case-sensitively, since object.Equals calls the string
            // override; Offset uses PhasedArrayWedgeOffsetSetup.Equals once both sides are
            // non-null.
            return Equals(Model, other.Model) && Equals(Serie, other.Serie) && Equals(SerialNumber, other.SerialNumber) && Comparison.AreApproximatelyEqual(Angle, other.Angle) && Comparison.AreApproximatelyEqual(Height, other.Height) && Comparison.AreApproximatelyEqual(Length, other.Length) && Comparison.AreApproximatelyEqual(Width, other.Width) && Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth) && Comparison.AreApproximatelyEqual(Velocity, other.Velocity) && Equals(Offset, other.Offset);
        }

		public override bool Equals(object obj)
		{
			var other = obj as PhasedArrayWedgeSetup;

			// Null or an object of another type gives false.
			return other != null && Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
    }
}
