/*
 * Describes a conventional wedge: identification strings, geometry, wave type, velocity and
 * offsets. Its value equality mixes exact and tolerance comparisons.
 */
using System;
using BusinessSetupHistory.V1_0R6.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup.Conventional
{
    public class ConventionalWedgeSetup : IEquatable<ConventionalWedgeSetup>
    {
        public String ModelName;

        public String Serie;

        public String SerialNumber;

        public double Angle;

        public double Delay;

        public double Length;

        public double Width;

        public double Height;

        /// <summary>
        /// Compared exactly, as an enum; it is the only non-string field in Equals without a
        /// tolerance.
        /// </summary>
        public WaveType WaveType;

        public double Velocity;

        /// <summary>
        /// Compared last in Equals, through ConventionalWedgeOffsetSetup's tolerance check of its
        /// three offsets.
        /// </summary>
        public ConventionalWedgeOffsetSetup Offset;

        public double WedgeAngle;

        public double Inset;

        public bool Equals(ConventionalWedgeSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // ModelName and Serie compare ordinally and case-sensitively, so "W1" and "w1" differ.
            // SerialNumber goes through Object.Equals, so two null serial numbers match. Every
            // double, including WedgeAngle and Inset, uses Comparison.AreApproximatelyEqual.
            return ModelName.Equals(other.ModelName)
                   && Serie.Equals(other.Serie)
                   && Object.Equals(SerialNumber, other.SerialNumber)
                   && Comparison.AreApproximatelyEqual(Angle, other.Angle)
                   && Comparison.AreApproximatelyEqual(Delay, other.Delay)
                   && Comparison.AreApproximatelyEqual(Length, other.Length)
                   && Comparison.AreApproximatelyEqual(Width, other.Width)
                   && Comparison.AreApproximatelyEqual(Height, other.Height)
                   && Comparison.AreApproximatelyEqual(WedgeAngle, other.WedgeAngle)
                   && Comparison.AreApproximatelyEqual(Inset, other.Inset)
                   && WaveType == other.WaveType
                   && Comparison.AreApproximatelyEqual(Velocity, other.Velocity)
                   && Offset.Equals(other.Offset);
        }

        public override bool Equals(object other)
        {
            var conventionalWedgeSetup = other as ConventionalWedgeSetup;

            return conventionalWedgeSetup != null && Equals(conventionalWedgeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
