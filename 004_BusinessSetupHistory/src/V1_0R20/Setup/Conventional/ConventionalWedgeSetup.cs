/*
 * Describes a conventional wedge by identity strings, dimensions, angles, wave type, velocity and
 * offset, and decides whether two wedges match. ConventionalProbeSetup reaches this comparison
 * through its Wedge field. Strings compare exactly and doubles within 1e-14. The chain stops at
 * the first mismatch, with Offset checked last.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R20.Setup.Enums;

namespace BusinessSetupHistory.V1_0R20.Setup.Conventional
{
    public class ConventionalWedgeSetup : IEquatable<ConventionalWedgeSetup>
    {
        public string ModelName;

        public string Serie;

        public string SerialNumber;

        public double Angle;

        public double Delay;

        public double Length;

        public double Width;

        public double Height;

        public WaveType WaveType;

        public double Velocity;

        /// <summary>
        /// Compared by value, so two wedges holding different offset instances with matching
        /// Primary, Secondary and Tertiary are equal.
        /// </summary>
        public ConventionalWedgeOffsetSetup Offset;

        public double WedgeAngle;

        public double Inset;

        /// <summary>
        /// Null returns false and the same instance returns true before any field is read, so a
        /// wedge with a null ModelName still equals itself. String equality here is ordinal and
        /// case-sensitive, so model names "ABC" and "abc" make two wedges unequal.
        /// </summary>
        public bool Equals(ConventionalWedgeSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // ModelName, Serie and Offset must be non-null on this side, while SerialNumber may be
            // null on either. Offset applies its own 1e-14 tolerance, and WaveType must match
            // exactly.
            return ModelName.Equals(other.ModelName)
                   && Serie.Equals(other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && Angle.AreApproximatelyEqual(other.Angle, 1e-14)
                   && Delay.AreApproximatelyEqual(other.Delay, 1e-14)
                   && Length.AreApproximatelyEqual(other.Length, 1e-14)
                   && Width.AreApproximatelyEqual(other.Width, 1e-14)
                   && Height.AreApproximatelyEqual(other.Height, 1e-14)
                   && WedgeAngle.AreApproximatelyEqual(other.WedgeAngle, 1e-14)
                   && Inset.AreApproximatelyEqual(other.Inset, 1e-14)
                   && WaveType == other.WaveType
                   && Velocity.AreApproximatelyEqual(other.Velocity, 1e-14)
                   && Offset.Equals(other.Offset);
        }

        public override bool Equals(object other)
        {
            // Null or a different type fails the pattern and returns false.
            return other is ConventionalWedgeSetup wedgeSetup && Equals(wedgeSetup);
        }

        public override int GetHashCode() => base.GetHashCode();
    }
}
