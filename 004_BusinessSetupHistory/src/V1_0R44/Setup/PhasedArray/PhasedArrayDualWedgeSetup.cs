/*
 * Holds a dual phased-array wedge description, made of naming strings, geometry and velocity
 * values, a configuration type, a wedge-part type and an offset setup, and compares two wedges by
 * value. The typed Equals checks the three strings, then the damping flag, then nine doubles
 * within a 1e-14 tolerance, then the two enums, and finally the offset. The first mismatch ends
 * the chain.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R44.Setup.Enums;

namespace BusinessSetupHistory.V1_0R44.Setup.PhasedArray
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
        /// Starts null, unlike the value fields; Equals treats two null offsets as a match.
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

            // The strings go through the static object.Equals, so two nulls match and one null
            // does not. Two strings compare ordinally and case-sensitively, so A1 and a1 differ.
            // The enums and Offset use the same static call.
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
            // Null and other types fail the pattern test and return false.
            return obj is PhasedArrayDualWedgeSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
