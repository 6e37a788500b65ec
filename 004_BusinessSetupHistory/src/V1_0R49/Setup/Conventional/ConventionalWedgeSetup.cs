/*
 * Describes a conventional wedge: its identifying strings, its geometry, sound velocity and wave
 * type, plus a nested offset record. Equals compares the strings exactly, the doubles within
 * 1e-14, the wave type by value and the offset through its own Equals.
 */
namespace BusinessSetupHistory.V1_0R49.Setup.Conventional
{
    using BaseUtil.Net.Math;
    using BusinessSetupHistory.V1_0R49.Setup.Enums;
    using System;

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
        /// Offset has no initializer, so it stays null until it is assigned.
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

            const double tolerance = 0.00000000000001;

            // ModelName, Serie and Offset are compared by calling Equals on them, so all three
            // must be non-null on this instance or the call throws NullReferenceException.
            // SerialNumber goes through static Equals and accepts null. WedgeAngle and Inset are
            // checked before WaveType and Velocity, which is not the field order.
            return this.ModelName.Equals(other.ModelName) &&
                   this.Serie.Equals(other.Serie) &&
                   Equals(this.SerialNumber, other.SerialNumber) &&
                   Comparison.AreApproximatelyEqual(this.Angle, other.Angle, tolerance) &&
                   Comparison.AreApproximatelyEqual(this.Delay, other.Delay, tolerance) &&
                   Comparison.AreApproximatelyEqual(this.Length, other.Length, tolerance) &&
                   Comparison.AreApproximatelyEqual(this.Width, other.Width, tolerance) &&
                   Comparison.AreApproximatelyEqual(this.Height, other.Height, tolerance) &&
                   Comparison.AreApproximatelyEqual(this.WedgeAngle, other.WedgeAngle, tolerance) &&
                   Comparison.AreApproximatelyEqual(this.Inset, other.Inset, tolerance) &&
                   this.WaveType == other.WaveType &&
                   Comparison.AreApproximatelyEqual(this.Velocity, other.Velocity, tolerance) &&
                   this.Offset.Equals(other.Offset);
        }

        public override bool Equals(object other)
        {
            // Null or another type fails the pattern test and returns false.
            return other is ConventionalWedgeSetup wedgeSetup && this.Equals(wedgeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
