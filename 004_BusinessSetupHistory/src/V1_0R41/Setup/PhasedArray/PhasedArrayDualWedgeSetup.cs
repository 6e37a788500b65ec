/*
 * Describes a dual wedge: its identity strings, damping, three angles, size, transducer
 * separation, velocity, offset, part diameter, and configuration and part types. Two dual wedges
 * are equal when every field matches. The nine doubles must agree within a tolerance of 1e-14, and
 * the other fields must match exactly or through their own Equals.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R41.Setup.Enums;

namespace BusinessSetupHistory.V1_0R41.Setup.PhasedArray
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
        /// May be null. It is compared through the static Equals, so two nulls match and one null
        /// does not. Otherwise PhasedArrayWedgeOffsetSetup.Equals decides, using Comparison's
        /// default tolerance rather than 1e-14.
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset;

        public double PartDiameter;

        public WedgePartType WedgePart;

        public bool Equals(PhasedArrayDualWedgeSetup other)
        {
            if (other == null) { return false; }
            if (this == other) { return true; }

            // The static Equals used for Model, Serie and SerialNumber treats two null strings as
            // equal and one null as different, so an unset identity string only matches another
            // unset one.
            return (Equals(Model, other.Model) &&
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
                    Comparison.AreApproximatelyEqual(PartDiameter, other.PartDiameter, 1e-14) &&
                     Equals(ConfigurationType, other.ConfigurationType) &&
                     Equals(WedgePart, other.WedgePart) &&
                     Equals(Offset, other.Offset));
        }

        public override bool Equals(object obj)
        {
            var other = obj as PhasedArrayDualWedgeSetup;
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
