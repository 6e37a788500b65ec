/*
 * Describes a dual wedge by model, series and serial number, damping flag, angles, dimensions,
 * transducer separation, configuration type, velocity and offsets, and compares two wedges field
 * by field. Strings and the enum go through object.Equals, so two null strings match. Every double
 * uses a 1e-14 tolerance. Offset is judged by PhasedArrayWedgeOffsetSetup's own Equals, which
 * calls the comparison without a tolerance argument.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R35.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R35.Setup.PhasedArray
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
        /// A null Offset only equals another null Offset. Otherwise the offset's own comparison
        /// decides.
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset;

        public bool Equals(PhasedArrayDualWedgeSetup other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Equals(ConfigurationType, other.ConfigurationType) boxes both enum values and
            // matches when the values are the same. Velocity is checked before it, out of
            // declaration order, which only changes where the chain can stop.
            return
                Equals(Model, other.Model)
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
                && Equals(ConfigurationType, other.ConfigurationType)
                && Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            return obj is PhasedArrayDualWedgeSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
