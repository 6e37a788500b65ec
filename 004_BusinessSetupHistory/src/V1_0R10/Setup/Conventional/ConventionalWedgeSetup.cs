/*
 * Describes a conventional wedge: identification strings, geometry, delay, wave type, velocity and
 * a ConventionalWedgeOffsetSetup, with value equality over all of them. Strings and the enum
 * compare exactly, the doubles with a 1e-14 tolerance through Comparison.AreApproximatelyEqual,
 * and the offset through its own Equals. ConventionalProbeSetup reaches this class when it
 * compares probes.
 */
using System;

using BusinessSetupHistory.V1_0R10.Setup.Enums;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R10.Setup.Conventional
{
    public class ConventionalWedgeSetup : IEquatable<ConventionalWedgeSetup>
    {
        public string ModelName;
        public string Serie;
        public string SerialNumber;
        public double Angle;
        public double Delay;
        public double Length;

        /// <summary>
        /// Wedge's width.
        /// </summary>
        public double Width;

        /// <summary>
        /// Height of wedge's highest point.
        /// </summary>
        public double Height;

        public WaveType WaveType;

        /// <summary>
        /// Wedge's velocity.
        /// </summary>
        public double Velocity;

        /// <summary>
        /// Compared through ConventionalWedgeOffsetSetup.Equals, which returns false when the other
        /// wedge's Offset is null.
        /// </summary>
        public ConventionalWedgeOffsetSetup Offset;
        public double WedgeAngle;
        public double Inset;

        public bool Equals(ConventionalWedgeSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // ModelName, Serie and Offset are dereferenced on this instance, so they must be set
            // before Equals runs; SerialNumber goes through the null-safe static object.Equals,
            // and the other wedge's values may be null.
            return  ModelName.Equals(other.ModelName) &&
                    Serie.Equals(other.Serie) &&
                    Equals(SerialNumber, other.SerialNumber) &&
                    Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14) &&
                    Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14) &&
                    Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                    Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                    Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) &&
                    Comparison.AreApproximatelyEqual(WedgeAngle, other.WedgeAngle, 1e-14) &&
                    Comparison.AreApproximatelyEqual(Inset, other.Inset, 1e-14) &&
                    WaveType == other.WaveType &&
                    Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14) &&
                    Offset.Equals(other.Offset);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalWedgeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
