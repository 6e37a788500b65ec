/*
 * Describes a phased array wedge by its Model, Serie and SerialNumber strings, six physical
 * doubles and an offset setup, and compares two wedges field by field.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R37.Setup.PhasedArray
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

            // The three strings go through static object.Equals, which for two strings falls back
            // to their value comparison, so null matches only null; the six doubles must agree
            // within 1e-14; the offset uses its own Equals with the default tolerance.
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
            var other = obj as PhasedArrayWedgeSetup;
            // A null or differently typed argument returns false here before the typed overload
            // runs.
            return other != null && Equals(other);
        }

        // [Optimization] Comphreensive over-ride GetHashCode not required
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
