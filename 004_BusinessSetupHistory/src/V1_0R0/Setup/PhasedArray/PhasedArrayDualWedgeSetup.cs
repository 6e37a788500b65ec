/*
 * Describes a dual wedge by its model names, damping flag, angles, dimensions, transducer
 * separation, velocity and offset, and compares two such wedges by value. Text fields and the
 * offset may be null on either side, and the doubles match within 1e-14.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R0.Setup.PhasedArray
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
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // The static object.Equals is used for the strings and the offset, so two nulls are
            // equal and a single null is unequal. Every angle, size and the velocity only needs to
            // agree within 1e-14. Offset is compared last, through PhasedArrayWedgeOffsetSetup's
            // own Equals.
            return Equals(Model, other.Model) &&
                Equals(Serie, other.Serie) &&
                Equals(SerialNumber, other.SerialNumber) &&
                Damping == other.Damping &&
                Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14) &&
                Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle, 1e-14) &&
                Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle, 1e-14) &&
                Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) &&
                Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation, 1e-14) &&
                Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14) &&
                Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PhasedArrayDualWedgeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
