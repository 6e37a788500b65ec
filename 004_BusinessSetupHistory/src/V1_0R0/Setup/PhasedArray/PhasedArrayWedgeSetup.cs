/*
 * Describes a wedge by its model names, angle, dimensions, pocket depth, velocity and offset, and
 * compares two wedges by value. Text fields and the offset may be null on either side. Every
 * double is compared within 1e-14, and the offset through its own Equals.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R0.Setup.PhasedArray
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
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // The static object.Equals handles the strings and the offset, so two nulls are equal
            // and one null is unequal. Angle, Height, Length, Width, PocketDepth and Velocity each
            // only need to agree within 1e-14.
            return Equals(Model, other.Model) &&
                Equals(Serie, other.Serie) &&
                Equals(SerialNumber, other.SerialNumber) &&
                Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14) &&
                Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) &&
                Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, 1e-14) &&
                Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14) &&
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
