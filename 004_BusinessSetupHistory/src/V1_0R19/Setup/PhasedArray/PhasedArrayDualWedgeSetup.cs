/*
 * Describes a dual wedge by Model, Serie and SerialNumber, a damping flag, three angles, its
 * dimensions, transducer separation, velocity and an offset. Two wedges are equal when the strings
 * and the flag match exactly, each double lies within 1E-14 through
 * Comparison.AreApproximatelyEqual, and the offsets are equal.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R19.Setup.PhasedArray
{
    public class PhasedArrayDualWedgeSetup : IEquatable<PhasedArrayDualWedgeSetup>
    {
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

        public bool Equals(PhasedArrayDualWedgeSetup other)
        {
            if( other == null ) return false;
            if( ReferenceEquals(this, other) ) return true;
            // The static object.Equals counts a null string on both sides as equal, and compares
            // two non-null strings with string equality, which is ordinal and case-sensitive.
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
            var element = obj as PhasedArrayDualWedgeSetup;
            return element != null && Equals(element);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
