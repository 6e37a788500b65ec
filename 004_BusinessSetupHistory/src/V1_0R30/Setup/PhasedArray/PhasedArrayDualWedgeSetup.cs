/*
 * Holds a dual wedge's identification strings, damping flag, angles, dimensions, transducer
 * separation, configuration type, velocity and offset, and compares two wedges field by field.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R30.Setup.Enums;

namespace BusinessSetupHistory.V1_0R30.Setup.PhasedArray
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
        /// <summary>
        /// A nested setup, compared through PhasedArrayWedgeOffsetSetup's own tolerance-based
        /// equality.
        /// </summary>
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

            // Strings go through static object.Equals: two nulls are equal, one null is not, and
            // two strings compare ordinally with case counting. Every double passes within
            // Comparison's tolerance. ConfigurationType is compared after boxing both enum values,
            // which still matches when the values are equal. A null Offset matches only another
            // null Offset.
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

        public override bool Equals(Object obj)
        {
            var otherPhasedArrayDualWedgeSetup = obj as PhasedArrayDualWedgeSetup;
            // Returns false for null or another type.
            return otherPhasedArrayDualWedgeSetup != null && Equals(otherPhasedArrayDualWedgeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
