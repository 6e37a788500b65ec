using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R17.Setup.PhasedArray
{
    /// <summary>
    /// Dual wedges match on the identity strings, the damping flag and the offset exactly, and on
    /// every angle, dimension, separation and velocity within the approximate-equality tolerance.
    /// </summary>
    public class PhasedArrayDualWedgeSetup : IEquatable<PhasedArrayDualWedgeSetup>
    {
        public string Model;

        public string Serie;

        public string SerialNumber;

        /// <summary>
        /// refIndex
        /// </summary>
        public bool Damping;

        /// <summary>
        /// refAngle>
        /// </summary>
        public double Angle;

        /// <summary>
        /// PrimaryAngle
        /// </summary>
        public double RoofAngle;

        /// <summary>
        /// REL (Rotation Entry Line) / refAngle>
        /// </summary>
        public double SquintAngle;

        /// <summary>
        /// refHeight>
        /// </summary>
        public double Height;

        /// <summary>
        /// refLength>
        /// </summary>
        public double Length;

        /// <summary>
        /// refWidth>
        /// </summary>
        public double Width;

        /// <summary>
        /// refSepar>
        /// </summary>
        public double TransducerSeparation;

        /// <summary>
        /// refSpeed>
        /// </summary>
        public double Velocity;

        public PhasedArrayWedgeOffsetSetup Offset;

        /// <summary>
        /// Checks if this Dual Wedge is equal to the passed Dual Wedge.
        /// </summary>
        /// <param name="other">Dual Wedge to compare.</param>
        /// <returns>True if this Dual Wedge is equal to the passed Dual Wedge.</returns>
        public bool Equals(PhasedArrayDualWedgeSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Strings go through object.Equals, so comparison is ordinal and case-sensitive, and
            // two null strings count as equal.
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
                   Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            var other = obj as PhasedArrayDualWedgeSetup;
            // Anything that is not a dual wedge, including null, is unequal.
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
