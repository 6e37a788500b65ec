/*
 * Describes a dual wedge: identification strings, a damping flag, angles, dimensions, transducer
 * separation, velocity, part diameter, configuration and part types, and an offset. Equality
 * compares every field.
 */
using System;

// ReSharper disable once CheckNamespace
namespace BusinessSetupHistory.V1_0R43.Setup.PhasedArray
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
        public Enums.ProbeConfigurationType ConfigurationType;
        public double Velocity;
        public PhasedArrayWedgeOffsetSetup Offset;
        public double PartDiameter;
        public Enums.WedgePartType WedgePart;

        /// <summary>
        /// All nine doubles use tolerance 1e-14.
        /// </summary>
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

            // These two-argument Equals calls resolve to object.Equals. Two null strings match and
            // one null does not, while non-null strings compare through string.Equals, which is
            // ordinal and case-sensitive. The enums further down are boxed through the same call
            // and match only on equal values. Offset falls to PhasedArrayWedgeOffsetSetup's
            // Equals, with nulls handled the same way.
            return Equals(Model, other.Model)
                && Equals(Serie, other.Serie)
                && Equals(SerialNumber, other.SerialNumber)
                && Damping == other.Damping
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle, 1e-14)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle, 1e-14)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation, 1e-14)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(PartDiameter, other.PartDiameter, 1e-14)
                && Equals(ConfigurationType, other.ConfigurationType)
                && Equals(WedgePart, other.WedgePart)
                && Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            var dualWedgeSetup = obj as PhasedArrayDualWedgeSetup;
            // as gives null for other types, and the null check then returns false.
            return dualWedgeSetup != null && Equals(dualWedgeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
