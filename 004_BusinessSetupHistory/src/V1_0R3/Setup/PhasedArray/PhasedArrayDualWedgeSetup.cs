/*
 * Holds a phased-array dual wedge's model, series and serial number, a damping flag, three angles,
 * three dimensions, transducer separation, velocity and an offset setup, and defines value
 * equality over them. The typed Equals rejects null and short-cuts the same instance. It then
 * compares every field in turn and stops at the first mismatch.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R3.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R3.Setup.PhasedArray
{
    public class PhasedArrayDualWedgeSetup : System.IEquatable<PhasedArrayDualWedgeSetup>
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

            // The strings go through static object.Equals, which ends in string's value
            // comparison: two null strings match, and a null and a non-null string do not. Damping
            // is compared exactly and each double within 1e-14.
            return Equals(Model, other.Model) &&
                Equals(Serie, other.Serie) &&
                Equals(SerialNumber, other.SerialNumber) &&
                Damping == other.Damping &&
                Comparison.AreApproximatelyEqual(Angle, other.Angle, 0.00000000000001) &&
                Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle, 0.00000000000001) &&
                Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle, 0.00000000000001) &&
                Comparison.AreApproximatelyEqual(Height, other.Height, 0.00000000000001) &&
                Comparison.AreApproximatelyEqual(Length, other.Length, 0.00000000000001) &&
                Comparison.AreApproximatelyEqual(Width, other.Width, 0.00000000000001) &&
                Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation, 0.00000000000001) &&
                Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 0.00000000000001) &&
                Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            // A null argument or one of any other type becomes null here and gives false.
            var otherTyped = obj as PhasedArrayDualWedgeSetup;
            if (otherTyped != null)
            {
                return Equals(otherTyped);
            }

            return false;
        }

        public override int GetHashCode() { return base.GetHashCode(); }
    }
}
