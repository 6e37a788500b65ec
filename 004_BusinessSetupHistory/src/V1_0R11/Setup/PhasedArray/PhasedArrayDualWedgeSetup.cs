/*
 * Holds three identifying strings, a damping flag, three angles, five dimensions and an offset
 * setup for a dual wedge, and compares two wedges by value. The strings and Offset go through
 * static object.Equals, which treats two nulls as equal and a single null as unequal. Every double
 * is passed to Comparison.AreApproximatelyEqual with a 1E-14 tolerance argument, and Damping must
 * match exactly.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R11.Setup.PhasedArray
{
    public class PhasedArrayDualWedgeSetup : System.IEquatable<PhasedArrayDualWedgeSetup>
    {
        #region member fields
        public string Model;
        public string Serie;
        public string SerialNumber;

        public bool Damping;

        public double Angle;
        public double RoofAngle;
        public double SquintAngle;

        public double Height;
        public double Length;
        public double Width;
        public double TransducerSeparation;
        public double Velocity;
        public PhasedArrayWedgeOffsetSetup Offset;

        #endregion

        #region IEquatable implementation

        public bool Equals(PhasedArrayDualWedgeSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // For strings, static object.Equals ends in string's ordinal value comparison, so two
            // separately built strings with the same characters match, and the match is
            // case-sensitive.
            return Equals(this.Model, other.Model)
                && Equals(this.Serie, other.Serie)
                && Equals(this.SerialNumber, other.SerialNumber)
                && this.Damping == other.Damping
                && Comparison.AreApproximatelyEqual(this.Angle, other.Angle, 1E-14)
                && Comparison.AreApproximatelyEqual(this.RoofAngle, other.RoofAngle, 1E-14)
                && Comparison.AreApproximatelyEqual(this.SquintAngle, other.SquintAngle, 1E-14)
                && Comparison.AreApproximatelyEqual(this.Height, other.Height, 1E-14)
                && Comparison.AreApproximatelyEqual(this.Length, other.Length, 1E-14)
                && Comparison.AreApproximatelyEqual(this.Width, other.Width, 1E-14)
                && Comparison.AreApproximatelyEqual(this.TransducerSeparation, other.TransducerSeparation, 1E-14)
                && Comparison.AreApproximatelyEqual(this.Velocity, other.Velocity, 1E-14)
                && Equals(this.Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            var setup = obj as PhasedArrayDualWedgeSetup;
            // Returns false for null or an object of another type, since the cast then yields
            // null.
            return setup != null && Equals(setup);
        }

        public override int GetHashCode() => base.GetHashCode();

        #endregion
    }
}
