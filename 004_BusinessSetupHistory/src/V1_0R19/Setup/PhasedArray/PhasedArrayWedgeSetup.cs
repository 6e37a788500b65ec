/*
 * Describes a single wedge by Model, Serie and SerialNumber, angle, dimensions, pocket depth,
 * velocity and offset. The strings must match exactly, the doubles within 1E-14 through
 * Comparison.AreApproximatelyEqual, and the offsets through their own comparison.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R19.Setup.PhasedArray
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
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // object.Equals treats two null strings as equal and one null as unequal before
            // comparing text.
            return object.Equals(this.Model, other.Model)
                   && object.Equals(this.Serie, other.Serie)
                   && object.Equals(this.SerialNumber, other.SerialNumber)
                   && Comparison.AreApproximatelyEqual(this.Angle, other.Angle, 1E-14)
                   && Comparison.AreApproximatelyEqual(this.Height, other.Height, 1E-14)
                   && Comparison.AreApproximatelyEqual(this.Length, other.Length, 1E-14)
                   && Comparison.AreApproximatelyEqual(this.Width, other.Width, 1E-14)
                   && Comparison.AreApproximatelyEqual(this.PocketDepth, other.PocketDepth, 1E-14)
                   && Comparison.AreApproximatelyEqual(this.Velocity, other.Velocity, 1E-14)
                   && Equals(this.Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            var element = obj as PhasedArrayWedgeSetup;
            return element != null && Equals(element);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
