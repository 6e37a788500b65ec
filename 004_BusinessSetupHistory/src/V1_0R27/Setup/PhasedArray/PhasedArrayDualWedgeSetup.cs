/*
 * Describes a dual wedge: three identifying strings, a damping flag, wedge, roof and squint
 * angles, dimensions, transducer separation, configuration type, sound velocity and a nested
 * offset setup. Equals compares the strings, the enum and the offset through the static
 * object.Equals, which treats two nulls as equal and one null as unequal, and every double through
 * Comparison.AreApproximatelyEqual with an epsilon of 1E-14. Velocity is checked before
 * ConfigurationType although declared after it; the order only changes which check short-circuits
 * first.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R27.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R27.Setup.PhasedArray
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
        /// <summary>
        /// ConfigurationType is boxed when passed to object.Equals, which then compares the enum
        /// values.
        /// </summary>
        public ProbeConfigurationType ConfigurationType;
        public double Velocity;
        public PhasedArrayWedgeOffsetSetup Offset;

        public bool Equals(PhasedArrayDualWedgeSetup other)
        {
            if (other == null)
            {
                return false;
            }
            else if (ReferenceEquals(this, other))
            {
                return true;
            }

            // For the strings, object.Equals ends in string's own override, an ordinal
            // case-sensitive comparison, so "Abc" and "abc" differ.
            return Equals(Model, other.Model)
                   && Equals(Serie, other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && Damping == other.Damping
                   && Comparison.AreApproximatelyEqual(Angle, other.Angle, epsilon: 1E-14)
                   && Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle, epsilon: 1E-14)
                   && Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle, epsilon: 1E-14)
                   && Comparison.AreApproximatelyEqual(Height, other.Height, epsilon: 1E-14)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, epsilon: 1E-14)
                   && Comparison.AreApproximatelyEqual(Width, other.Width, epsilon: 1E-14)
                   && Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation, epsilon: 1E-14)
                   && Comparison.AreApproximatelyEqual(Velocity, other.Velocity, epsilon: 1E-14)
                   && Equals(ConfigurationType, other.ConfigurationType)
                   && Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            return (obj is PhasedArrayDualWedgeSetup element) && Equals(element);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
