/*
 * Holds a single wedge's identification strings, angle, dimensions, pocket depth, velocity and
 * offset, and compares two wedges field by field.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R30.Setup.PhasedArray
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
        /// <summary>
        /// Compared through static object.Equals, so a null offset matches only a null offset and
        /// otherwise the offset type's tolerance check decides.
        /// </summary>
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

            // Strings use static object.Equals, which compares two strings ordinally and
            // case-sensitively and treats two nulls as equal. Each double passes within
            // Comparison's tolerance.
            return Equals(Model, other.Model) &&
                   Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   Comparison.AreApproximatelyEqual(Angle, other.Angle) &&
                   Comparison.AreApproximatelyEqual(Height, other.Height) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width) &&
                   Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth) &&
                   Comparison.AreApproximatelyEqual(Velocity, other.Velocity) &&
                   Equals(Offset, other.Offset);
        }

        public override bool Equals(Object obj)
        {
            var otherPhasedArrayWedgeSetup = obj as PhasedArrayWedgeSetup;
            // Returns false for null or another type instead of throwing.
            return otherPhasedArrayWedgeSetup != null && Equals(otherPhasedArrayWedgeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
