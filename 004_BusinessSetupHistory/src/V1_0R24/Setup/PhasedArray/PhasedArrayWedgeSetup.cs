/*
 * Describes a single wedge: model, series and serial strings, the angle, height, length, width,
 * pocket depth and velocity, and an offset. Equals compares every field in one short-circuit
 * chain, and hashing is left to the base object.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R24.Setup.PhasedArray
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

            // The strings and Offset go through the static object.Equals, so two nulls match and
            // one null does not. The six doubles must match within 1E-14, and Offset compares its
            // three values with its own default tolerance.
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
            var asPhasedArrayWedge = obj as PhasedArrayWedgeSetup;
            // A null or another type fails the cast and returns false.
            return asPhasedArrayWedge != null && Equals(asPhasedArrayWedge);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
