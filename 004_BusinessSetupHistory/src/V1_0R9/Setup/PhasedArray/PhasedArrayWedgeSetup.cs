/*
 * Describes a phased array wedge: Model, Serie and SerialNumber strings, angle, size, pocket
 * depth, velocity and a nested offset. Equals(object) rejects null and other types. The typed
 * Equals compares the strings exactly, the doubles approximately and the offset through its own
 * Equals.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R9.Setup.PhasedArray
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

            // Each string and the offset go through static object.Equals, so any of them may be
            // null and two nulls match; strings compare by ordinal content. The offset is checked
            // last, after every double agrees.
            return Equals(Model, other.Model) 
                   && Equals(Serie, other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && Comparison.AreApproximatelyEqual(Angle, other.Angle)
                   && Comparison.AreApproximatelyEqual(Height, other.Height)
                   && Comparison.AreApproximatelyEqual(Length, other.Length)
                   && Comparison.AreApproximatelyEqual(Width, other.Width)
                   && Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth)
                   && Comparison.AreApproximatelyEqual(Velocity, other.Velocity)
                   && Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            var other = obj as PhasedArrayWedgeSetup;
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
