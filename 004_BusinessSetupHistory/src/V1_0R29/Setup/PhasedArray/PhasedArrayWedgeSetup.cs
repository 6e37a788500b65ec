/*
 * Describes a single phased-array wedge: its identity strings, angle, size, pocket depth, velocity
 * and offset, and compares two wedges by value. The strings and the offset go through static
 * object.Equals, so two nulls match and a single null never does. The six doubles must agree
 * within 1e-14.
 */
using System;

namespace BusinessSetupHistory.V1_0R29.Setup.PhasedArray
{
    public class PhasedArrayWedgeSetup : IEquatable<PhasedArrayWedgeSetup>
    {
        public string Model;
        public string Serie;
        public string SerialNumber;
        public double Angle;    // °
        public double Height;   // mm
        public double Length;   // mm
        public double Width;    // mm
        public double PocketDepth;     // How "deep" we can go inside without touching, mm
        public double Velocity;        // m/s
        public PhasedArrayWedgeOffsetSetup Offset;

        public bool Equals(PhasedArrayWedgeSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The offset is checked through PhasedArrayWedgeOffsetSetup.Equals(object), which
            // applies its own tolerance to the three offsets.
            return Equals(Model, other.Model) &&
                   Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14) &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, 1e-14) &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14) &&
                   Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            var otherCompare = obj as PhasedArrayWedgeSetup;
            return otherCompare != null && Equals(otherCompare);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
