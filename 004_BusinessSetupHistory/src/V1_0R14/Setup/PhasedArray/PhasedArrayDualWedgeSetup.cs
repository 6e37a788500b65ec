/*
 * Describes a dual wedge: three identifying strings, a damping flag, three angles, height, length
 * and width, the transducer separation, a velocity and a nested offset setup. Equals requires the
 * strings and the flag to match, every double to agree within 1e-14, and the offsets to be equal
 * by their own Equals, with two null offsets also counting as equal.
 */
using System;
using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R14.Setup.PhasedArray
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
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The strings go through static object.Equals, which for two strings ends in string
            // equality: ordinal and case-sensitive, with two nulls equal.
            return Equals(Model, other.Model) &&
                    Equals(Serie, other.Serie) &&
                    Equals(SerialNumber, other.SerialNumber) &&
                    Damping == other.Damping &&
                    Math.Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14) &&
                    Math.Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle, 1e-14) &&
                    Math.Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle, 1e-14) &&
                    Math.Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) &&
                    Math.Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                    Math.Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                    Math.Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation, 1e-14) &&
                    Math.Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14) &&
                    Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj) => obj is PhasedArrayDualWedgeSetup otherSetup && Equals(otherSetup);
        public override int GetHashCode() => base.GetHashCode();
    }
}
