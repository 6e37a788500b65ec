/*
 * Describes a dual wedge by its Model, Serie and SerialNumber strings, a damping flag, three
 * angles, three dimensions, a transducer separation, a velocity, a configuration type and a nested
 * offset. Value equality compares the flag exactly and every double through
 * Comparison.AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R38.Setup.Enums;

namespace BusinessSetupHistory.V1_0R38.Setup.PhasedArray
{
    public class PhasedArrayDualWedgeSetup : IEquatable<PhasedArrayDualWedgeSetup>
    {
        public String Model;
        public String Serie;
        public String SerialNumber;
        public Boolean Damping;
        public Double Angle;
        public Double RoofAngle;
        public Double SquintAngle;
        public Double Height;
        public Double Length;
        public Double Width;
        public Double TransducerSeparation;
        public ProbeConfigurationType ConfigurationType;
        public Double Velocity;
        public PhasedArrayWedgeOffsetSetup Offset;

        public Boolean Equals(PhasedArrayDualWedgeSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Equals with two arguments resolves to static Object.Equals. For the strings it gives
            // ordinal comparison with two nulls equal, and for ConfigurationType it compares boxed
            // values. For Offset it reaches PhasedArrayWedgeOffsetSetup.Equals only when both
            // sides are non-null.
            return Equals(Model, other.Model) && 
                    Equals(Serie, other.Serie) && 
                    Equals(SerialNumber, other.SerialNumber) && 
                    Damping == other.Damping &&
                    Comparison.AreApproximatelyEqual(Angle, other.Angle) &&
                    Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle) &&
                    Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle) &&
                    Comparison.AreApproximatelyEqual(Height, other.Height) &&
                    Comparison.AreApproximatelyEqual(Length, other.Length) &&
                    Comparison.AreApproximatelyEqual(Width, other.Width) &&
                    Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation) &&
                    Comparison.AreApproximatelyEqual(Velocity, other.Velocity) &&
                    Equals(ConfigurationType, other.ConfigurationType) &&
                    Equals(Offset, other.Offset);
        }

        public override Boolean Equals(Object obj)
        {
            var other = obj as PhasedArrayDualWedgeSetup;
            return other != null && Equals(other);
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
