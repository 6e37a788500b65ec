/*
 * Describes a phased array wedge: model, series and serial strings, geometry including pocket
 * depth, sound velocity and a nested offset. Equality compares the doubles approximately at 1e-14
 * and everything else through static Equals.
 */
using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R41.Setup.PhasedArray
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

        // IEquatable<PhasedArrayWedgeSetup> implementation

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

            // The static object.Equals matches two nulls, rejects a single null and otherwise
            // calls the value's own Equals. The strings therefore compare by value, and a null
            // identification string or offset is accepted when it is null on both sides.
            return
                Equals(Model, other.Model) &&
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

        // overrides

        public override bool Equals(object obj)
        {
            // Null or another type becomes null through as, which the typed Equals rejects.
            return Equals(obj as PhasedArrayWedgeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
