/*
 * Describes a conventional wedge, with names, serial number, geometry, wave type, velocity and
 * offsets, and compares two wedges across all of them.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R0.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R0.Setup.Conventional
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
        /// Offset has no initializer, so it is null until assigned, and Equals calls Offset.Equals
        /// on it directly.
        /// </summary>
        public ConventionalWedgeOffsetSetup Offset;
        public double WedgeAngle;
        public double Inset;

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

            // ModelName and Serie use instance Equals, so they must be non-null on this side;
            // SerialNumber goes through static Equals, where two nulls match. Every double is
            // compared within 1E-14 and WaveType by enum value. Offset comes last through
            // ConventionalWedgeOffsetSetup.Equals, which returns false when the other Offset is
            // null. The && chain stops at the first mismatch.
            return ModelName.Equals(other.ModelName) &&
                   Serie.Equals(other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   Comparison.AreApproximatelyEqual(Angle, other.Angle, 1E-14) &&
                   Comparison.AreApproximatelyEqual(Delay, other.Delay, 1E-14) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, 1E-14) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 1E-14) &&
                   Comparison.AreApproximatelyEqual(Height, other.Height, 1E-14) &&
                   Comparison.AreApproximatelyEqual(WedgeAngle, other.WedgeAngle, 1E-14) &&
                   Comparison.AreApproximatelyEqual(Inset, other.Inset, 1E-14) &&
                   WaveType == other.WaveType &&
                   Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1E-14) &&
                   Offset.Equals(other.Offset);
        }

        public override bool Equals(object other)
        {
            ConventionalWedgeSetup otherConverted = other as ConventionalWedgeSetup;
            // A null or non-wedge argument becomes false here, before the typed comparison runs.
            return otherConverted != null && Equals(otherConverted);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
