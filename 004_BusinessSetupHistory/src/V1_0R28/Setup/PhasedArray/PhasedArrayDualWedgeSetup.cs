/*
 * Describes a dual wedge for a phased-array probe: identifying strings, a damping flag, angles,
 * dimensions, transducer separation, velocity, configuration type and a nested offset setup.
 * Equals tolerates null in the strings and the offset, compares the doubles through
 * Comparison.AreApproximatelyEqual, and compares the rest exactly.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R28.Setup.Enums;

namespace BusinessSetupHistory.V1_0R28.Setup.PhasedArray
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
            if (null == other)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The two-argument Equals calls resolve to the static object.Equals. It treats two
            // nulls as equal, returns false when only one side is null, and otherwise calls the
            // first argument's Equals. Strings therefore compare by value and case-sensitively,
            // and Offset goes to PhasedArrayWedgeOffsetSetup.Equals. ConfigurationType is boxed
            // but still compares by value.
            return Equals(Model, other.Model) && Equals(Serie, other.Serie) && Equals(SerialNumber, other.SerialNumber) && Damping == other.Damping && Comparison.AreApproximatelyEqual(Angle, other.Angle) && Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle) && Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle) && Comparison.AreApproximatelyEqual(Height, other.Height) && Comparison.AreApproximatelyEqual(Length, other.Length) && Comparison.AreApproximatelyEqual(Width, other.Width) && Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation) && Comparison.AreApproximatelyEqual(Velocity, other.Velocity) && Equals(ConfigurationType, other.ConfigurationType) && Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            var other = obj as PhasedArrayDualWedgeSetup;

            // Null or an object of another type returns false before the typed Equals.
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
