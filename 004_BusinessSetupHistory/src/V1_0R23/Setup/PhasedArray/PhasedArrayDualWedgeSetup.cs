/*
 * Holds the description of a dual wedge: identity strings, damping flag, angles, dimensions,
 * transducer separation, configuration type, velocity and offset. Equality covers all of them. The
 * strings, the flag and the enum must match exactly, each double must fall within 1e-14 of its
 * counterpart, and the offset is compared through its own Equals.
 */
using System;
using BusinessSetupHistory.V1_0R23.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R23.Setup.PhasedArray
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
        /// Offset may be left null; equality then needs the other wedge's Offset to be null as
        /// well.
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

            // The two-argument Equals calls are object.Equals. Two null strings or two null
            // offsets match, and one null against a value fails. Otherwise the value's own Equals
            // decides, and strings compare ordinally and case-sensitively.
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
            return obj is PhasedArrayDualWedgeSetup dws && Equals(dws);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
