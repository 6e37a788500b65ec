/*
 * Describes a dual wedge: model, series and serial strings, a damping flag, the angle, roof and
 * squint angles, height, length, width, transducer separation, velocity, probe configuration type
 * and an offset. Equals compares every field in one short-circuit chain, and hashing is left to
 * the base object.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R24.Setup.Enums;

namespace BusinessSetupHistory.V1_0R24.Setup.PhasedArray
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
        public ProbeConfigurationType ConfigurationType;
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

            // The string and offset checks use the static object.Equals, so null on both sides
            // counts as equal and null on one side does not; non-null strings then compare by
            // value. The eight doubles must match within 1E-14. ConfigurationType is boxed and
            // compared by its enum value.
            return Equals(Model, other.Model) &&
                   Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   Damping == other.Damping &&
                   Comparison.AreApproximatelyEqual(Angle, other.Angle, 1E-14) &&
                   Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle, 1E-14) &&
                   Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle, 1E-14) &&
                   Comparison.AreApproximatelyEqual(Height, other.Height, 1E-14) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, 1E-14) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 1E-14) &&
                   Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation, 1E-14) &&
                   Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1E-14) &&
                   Equals(ConfigurationType, other.ConfigurationType) &&
                   Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            // A null or another type fails the cast and returns false.
            var asPhasedArrayDualWedge = obj as PhasedArrayDualWedgeSetup;
            return asPhasedArrayDualWedge != null && Equals(asPhasedArrayDualWedge);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
