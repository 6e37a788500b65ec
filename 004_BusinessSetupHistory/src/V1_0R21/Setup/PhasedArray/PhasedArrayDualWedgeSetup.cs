using System;
using BusinessSetupHistory.V1_0R21.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R21.Setup.PhasedArray
{
    /// <summary>
    /// Dual-element wedge description. Strings and enums compare by value, and all dimensions,
    /// angles and the velocity compare within 1e-14.
    /// </summary>
    public class PhasedArrayDualWedgeSetup : IEquatable<PhasedArrayDualWedgeSetup>
    {
        // gets or sets the model of the wedge.
        public string Model;

        // gets or sets the serie of the Dual wedge.
        public string Serie;

        // gets or sets the serial number of the Dual wedge.
        public string SerialNumber;

        // gets or sets the damping status of the wedge.
        public bool Damping;

        // gets or sets the angle of the wedge in °.
        public double Angle;

        // gets or sets the roof angle of the wedge in °.
        public double RoofAngle;

        // gets or sets the squint angle of the wedge in °.
        public double SquintAngle;

        // gets or sets the height of the wedge in ㎜.
        public double Height;

        // gets or sets the length of the wedge in ㎜.
        public double Length;

        // gets or sets the width of the wedge in ㎜.
        public double Width;

        // gets or sets the separation between transducers of the dual wedge in ㎜.
        public double TransducerSeparation;

        // gets or sets the type of configuration for the dual wedge probe.
        public ProbeConfigurationType ConfigurationType;

        // gets or sets the velocity of the wedge in m.s-1.
        public double Velocity;

        // gets or sets the offset associated with the wedge
        public PhasedArrayWedgeOffsetSetup Offset;

        #region IEquatable<PhasedArrayWedgeSetup> implementation
        public bool Equals(PhasedArrayDualWedgeSetup other)
        {
            if (other == null) 
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Static Equals keeps the string comparisons null-safe: two null strings match, but a
            // null and a non-null do not. Offset compares with the default tolerance of
            // PhasedArrayWedgeOffsetSetup, not the 1e-14 used here.
            return
                    Equals(Model, other.Model) &&
                    Equals(Serie, other.Serie) &&
                    Equals(SerialNumber, other.SerialNumber) &&
                                Damping.Equals(other.Damping) &&
                    Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14) &&
                    Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle, 1e-14) &&
                    Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle, 1e-14) &&
                    Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) &&
                                Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                    Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                    Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation, 1e-14) &&
                    Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14) &&
                            Equals(ConfigurationType, other.ConfigurationType) &&
                    Equals(Offset, other.Offset);
        }
        #endregion

        #region Overrides of object
        public override bool Equals(object obj)
        {
            // The as cast turns null and other types into a false result.
            var otherAsPhasedArrayDualWedgeSetup = obj as PhasedArrayDualWedgeSetup;
            return otherAsPhasedArrayDualWedgeSetup != null && this.Equals(otherAsPhasedArrayDualWedgeSetup);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
