/*
 * Describes a phased-array wedge: identifying strings, angle, dimensions, pocket depth, velocity
 * and an offset block. Strings go through static Equals, doubles are compared within 1E-14, and
 * the offset uses PhasedArrayWedgeOffsetSetup's own Equals. PhasedArrayProbeSetup reaches this
 * comparison when it compares its Wedge.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R1.Setup.PhasedArray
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

            // Static Equals makes every string and the Offset null-tolerant: null matches null,
            // and null against a value is false. Non-null strings compare by ordinal text through
            // string's override.
            return Equals(Model, other.Model) &&
                   Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   Comparison.AreApproximatelyEqual(Angle, other.Angle, 1E-14) &&
                   Comparison.AreApproximatelyEqual(Height, other.Height, 1E-14) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, 1E-14) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 1E-14) &&
                   Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, 1E-14) &&
                   Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1E-14) &&
                   Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            PhasedArrayWedgeSetup other = obj as PhasedArrayWedgeSetup;
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
