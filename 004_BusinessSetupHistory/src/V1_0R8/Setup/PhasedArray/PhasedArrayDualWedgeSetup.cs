/*
 * Describes a dual phased-array wedge and compares two wedges by value. It holds identification
 * strings, a damping flag, three angles, three dimensions, transducer separation, velocity and an
 * offset setup. Damping must match exactly and every double must match within 1e-14.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R8.Setup.PhasedArray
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

            // Two-argument Equals here resolves to the static object.Equals. Two nulls match, and
            // a null never matches a set value. Two non-null strings are compared by their
            // characters, case-sensitive. For Offset, two non-null values defer to its
            // Equals(object) override.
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

        /// <summary>
        /// An argument that is null or does not cast to PhasedArrayDualWedgeSetup becomes null
        /// through as, and the result is false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var setup = obj as PhasedArrayDualWedgeSetup;
            return setup != null && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
