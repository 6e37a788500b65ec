/*
 * Holds the identity, geometry, velocity, configuration and offset of a dual phased-array wedge,
 * and compares two wedges by value. The strings go through static object.Equals, so two nulls
 * match and a null never matches a set string. The eight doubles must agree within 1e-14. The enum
 * and the nested offset also go through object.Equals, and the offset comparison is handed to
 * PhasedArrayWedgeOffsetSetup's own Equals override.
 */
using System;
using BusinessSetupHistory.V1_0R29.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R29.Setup.PhasedArray
{
    public class PhasedArrayDualWedgeSetup : IEquatable<PhasedArrayDualWedgeSetup>
    {
        public string Model;
        public string Serie;
        public string SerialNumber;
        public bool Damping;
        public double Angle;        // °
        public double RoofAngle;    // °
        public double SquintAngle;  // °
        public double Height;       // mm
        public double Length;       // mm  = dimX
        public double Width;        // mm  = dimY
        public double TransducerSeparation;  // mm
        public ProbeConfigurationType ConfigurationType;   // Normal, adjustable, etc.
        public double Velocity;              // m/s
        public PhasedArrayWedgeOffsetSetup Offset;

        public bool Equals(PhasedArrayDualWedgeSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // ConfigurationType is boxed for object.Equals, and the enum's Equals compares the
            // underlying values. Offset may be null on both sides and still match; if only one
            // side is null, the wedges differ.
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
                   Equals(ConfigurationType, other.ConfigurationType) &&
                   Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            var otherCompare = obj as PhasedArrayDualWedgeSetup;
            return otherCompare != null && Equals(otherCompare);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
