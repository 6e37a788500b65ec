/*
 * Describes a dual wedge: identification strings, a damping flag, angles, dimensions, transducer
 * separation, sound velocity, a nested offset, a part diameter, and configuration and part types.
 * Equality checks the strings and the flag, then nine doubles within 1e-14, then the two enums and
 * the offset, stopping at the first mismatch.
 */
using BusinessSetupHistory.V1_0R45.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup.PhasedArray
{
    public class PhasedArrayDualWedgeSetup : System.IEquatable<PhasedArrayDualWedgeSetup>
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
        /// Compared last, by PhasedArrayWedgeOffsetSetup.Equals, which uses the two-argument
        /// Comparison overload rather than the 1e-14 tolerance used here. A null offset on both
        /// sides counts as equal.
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset;
        public double PartDiameter;
        public WedgePartType WedgePart;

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
            // The two-argument Equals here is static object.Equals: strings match ordinally and
            // case-sensitively, and two null strings match while one null does not.
            return Equals(this.Model, other.Model)
                   && Equals(this.Serie, other.Serie)
                   && Equals(this.SerialNumber, other.SerialNumber)
                   && this.Damping == other.Damping
                   && Comparison.AreApproximatelyEqual(this.Angle, other.Angle, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.RoofAngle, other.RoofAngle, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.SquintAngle, other.SquintAngle, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.Height, other.Height, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.Length, other.Length, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.Width, other.Width, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.TransducerSeparation, other.TransducerSeparation, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.Velocity, other.Velocity, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.PartDiameter, other.PartDiameter, 1e-14)
                   && Equals(this.ConfigurationType, other.ConfigurationType)
                   && Equals(this.WedgePart, other.WedgePart)
                   && Equals(this.Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            // Null or another type gives false.
            return obj is PhasedArrayDualWedgeSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
