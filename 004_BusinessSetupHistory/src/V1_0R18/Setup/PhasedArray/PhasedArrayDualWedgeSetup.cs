/*
 * Describes a dual wedge: identifying strings, a damping flag, main, roof and squint angles, outer
 * dimensions, transducer separation, sound velocity and an offset. Two dual wedges are equal when
 * all of these match, with the doubles within a 1e-14 tolerance and the offset compared through
 * PhasedArrayWedgeOffsetSetup's own Equals.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R18.Setup.PhasedArray
{
	[Serializable]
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
        public double Velocity;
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

            // The two-argument Equals here is the static object.Equals. Two null strings match and
            // a single null never matches; otherwise string equality is ordinal and
            // case-sensitive. Offset goes the same way and ends in
            // PhasedArrayWedgeOffsetSetup.Equals(object) when both offsets are set.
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
                   Equals(Offset, other.Offset);
        }

        /// <summary>
        /// as gives null for another type, so that case and a null argument both return false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var otherSetup = obj as PhasedArrayDualWedgeSetup;
            return otherSetup != null && Equals(otherSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
