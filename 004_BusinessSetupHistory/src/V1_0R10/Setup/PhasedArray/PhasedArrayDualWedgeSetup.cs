/*
 * Describes a dual wedge for phased-array probes: model, series and serial identifiers, a damping
 * flag, three angles, dimensions, transducer separation, velocity and an offset object. Equality
 * is by value: strings go through static object.Equals, the flag is compared exactly, every double
 * goes through Comparison.AreApproximatelyEqual with tolerance argument 1e-14, and Offset is
 * checked last.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R10.Setup.PhasedArray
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
            // The class defines no == operator, so this is a plain reference test against null.
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Static object.Equals treats two null strings as equal and otherwise compares the
            // text case-sensitively. Offset is compared the same way, so two null offsets match
            // and a non-null one defers to its own Equals.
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
            return obj is PhasedArrayDualWedgeSetup other && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
