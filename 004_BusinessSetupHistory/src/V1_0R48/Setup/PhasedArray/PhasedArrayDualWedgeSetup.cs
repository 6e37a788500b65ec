/*
 * Describes a dual wedge: identifying strings, a damping flag, its angles and dimensions,
 * transducer separation, configuration type, velocity, an offset, a part diameter and a wedge part
 * type. Equality compares every one of these, doubles approximately and the rest exactly.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R48.Setup.Enums;

namespace BusinessSetupHistory.V1_0R48.Setup.PhasedArray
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
        /// Offset may be null; Equals treats two null offsets as equal and a null on only one side
        /// as unequal.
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

            // With two arguments, Equals here resolves to static object.Equals, which handles null
            // on either side and otherwise calls the string, enum or offset override, so strings
            // match by exact, case-sensitive characters and Offset is checked by
            // PhasedArrayWedgeOffsetSetup.Equals(object).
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
                   Comparison.AreApproximatelyEqual(PartDiameter, other.PartDiameter) &&
                   Equals(ConfigurationType, other.ConfigurationType) &&
                   Equals(WedgePart, other.WedgePart) &&
                   Equals(Offset, other.Offset);
        }

        /// <summary>
        /// A null or foreign object fails the as-cast and gives false.
        /// </summary>
        public override bool Equals(Object obj)
        {
            var other = obj as PhasedArrayDualWedgeSetup;
            return other != null && Equals(other);
        }
        
        // this method is here to avoid a compiler warning even though we don't use that GetHashCode anywhere
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
