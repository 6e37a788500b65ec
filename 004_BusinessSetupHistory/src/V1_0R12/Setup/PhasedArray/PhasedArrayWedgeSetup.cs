/*
 * Describes a single phased-array wedge by model, series and serial strings, its angle,
 * dimensions, pocket depth and sound velocity, and an offset block. Equality is by value: the
 * strings exactly with two nulls counting as equal, the six doubles within 1e-14, and the offset
 * through PhasedArrayWedgeOffsetSetup.Equals.
 */
using System;
using BaseUtil.Net.Math;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R12.Setup.PhasedArray
{
    [Setup("BusinessSetupHistory", "CND.PA.WEDGE", "PhasedArray")]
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

            // The static object.Equals calls string.Equals on non-null strings, so "A" and "a"
            // differ. Offset is compared with the default tolerance of AreApproximatelyEqual
            // rather than 1e-14.
            return Equals(Model, other.Model)
                   && Equals(Serie, other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14)
                   && Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                   && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
                   && Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, 1e-14)
                   && Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14)
                   && Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            var probe = obj as PhasedArrayWedgeSetup;
            return probe != null && Equals(probe);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
