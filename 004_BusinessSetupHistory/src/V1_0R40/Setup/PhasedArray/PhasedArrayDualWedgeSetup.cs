/*
 * Describes a dual phased-array wedge by identifying strings, a damping flag, angles, dimensions,
 * transducer separation, velocity, configuration and part data, and a nested offset setup. Equals
 * checks every field and uses PhasedArrayWedgeOffsetSetup equality for the offset.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R40.Setup.Enums;

namespace BusinessSetupHistory.V1_0R40.Setup.PhasedArray
{
    public class PhasedArrayDualWedgeSetup: IEquatable<PhasedArrayDualWedgeSetup>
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
        /// May be null; equality treats two null offsets as equal and a single null as unequal.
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

            // Inside this class the two-argument Equals calls resolve to the static object.Equals,
            // so null strings are handled and non-null strings compare ordinally by content. The
            // nine doubles use the 1e-14 tolerance argument, and the boxed enums compare by type
            // and value. The && chain stops at the first mismatch, in the order written.
            return Equals(Model, other.Model)
                   && Equals(Serie, other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && Damping == other.Damping
                   && Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14)
                   && Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle, 1e-14)
                   && Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle, 1e-14)
                   && Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                   && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
                   && Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation, 1e-14)
                   && Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14)
                   && Comparison.AreApproximatelyEqual(PartDiameter, other.PartDiameter, 1e-14)
                   && Equals(ConfigurationType, other.ConfigurationType)
                   && Equals(WedgePart, other.WedgePart)
                   && Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            PhasedArrayDualWedgeSetup other = obj as PhasedArrayDualWedgeSetup;
            // A null or differently typed argument fails the cast and returns false.
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
