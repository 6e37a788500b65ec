/*
 * Describes a dual wedge: identifying text (Model, Serie, SerialNumber), a damping flag, angles,
 * dimensions, transducer separation, velocity, part diameter, configuration and part types, and a
 * nested offset. Equals checks the three strings and the two enums through static object.Equals,
 * so two null strings match but a null and an empty string do not. Every double goes through
 * Comparison.AreApproximatelyEqual with a 1e-14 tolerance, and Offset is compared by
 * PhasedArrayWedgeOffsetSetup's own Equals.
 */
using System;
using BusinessSetupHistory.V1_0R42.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R42.Setup.PhasedArray
{
    public class PhasedArrayDualWedgeSetup : IEquatable<PhasedArrayDualWedgeSetup>
    {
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

            // With two arguments, Equals(x, y) here resolves to static object.Equals, not to this
            // class's one-argument overloads; for the enums it boxes both values and compares them
            // by value.
            return Equals(Model, other.Model)
                   && Equals(Serie, other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && Damping == other.Damping
                   && Comparison.AreApproximatelyEqual(Angle, other.Angle, 0.00000000000001)
                   && Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle, 0.00000000000001)
                   && Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle, 0.00000000000001)
                   && Comparison.AreApproximatelyEqual(Height, other.Height, 0.00000000000001)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, 0.00000000000001)
                   && Comparison.AreApproximatelyEqual(Width, other.Width, 0.00000000000001)
                   && Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation, 0.00000000000001)
                   && Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 0.00000000000001)
                   && Comparison.AreApproximatelyEqual(PartDiameter, other.PartDiameter, 0.00000000000001)
                   && Equals(ConfigurationType, other.ConfigurationType)
                   && Equals(WedgePart, other.WedgePart)
                   && Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            return obj is PhasedArrayDualWedgeSetup other && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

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
        /// Offset may be null; object.Equals treats two null offsets as equal and a null against a
        /// non-null offset as unequal.
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset;
        public double PartDiameter;
        public WedgePartType WedgePart;
    }
}
