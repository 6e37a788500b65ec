/*
 * Describes a single wedge by its Model, Serie and SerialNumber strings, an angle, three
 * dimensions, a pocket depth, a velocity and a nested offset, and defines value equality over all
 * of them. The doubles go through Comparison.AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R38.Setup.PhasedArray
{
    public class PhasedArrayWedgeSetup : IEquatable<PhasedArrayWedgeSetup>
    {
        public String Model;
        public String Serie;
        public String SerialNumber;

        public Double Angle;
        public Double Height;
        public Double Length;
        public Double Width;
        public Double PocketDepth;
        public Double Velocity;

        public PhasedArrayWedgeOffsetSetup Offset;

        public Boolean Equals(PhasedArrayWedgeSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // For the strings, static Object.Equals gives ordinal, case-sensitive comparison with
            // two nulls equal. Offset is compared last, through PhasedArrayWedgeOffsetSetup.Equals
            // when both sides are non-null.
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

        public override Boolean Equals(Object obj)
        {
            var other = obj as PhasedArrayWedgeSetup;
            return other != null && Equals(other);
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
