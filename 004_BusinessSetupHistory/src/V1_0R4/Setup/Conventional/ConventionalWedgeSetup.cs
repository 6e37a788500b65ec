/*
 * Describes a conventional wedge: identifying strings, geometry, wave type, velocity, an offset
 * object and further angles, with value equality across all of them. The doubles compare within
 * 1e-14, WaveType compares exactly, and the offsets go through the offset class's own Equals.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R4.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R4.Setup.Conventional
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
        /// <summary>
        /// Compared with ==, so any difference in enum value makes two wedges unequal.
        /// </summary>
        public WaveType WaveType;
        public double Velocity;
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

            // ModelName, Serie and Offset are dereferenced on this instance, so each must be
            // non-null here; a null on the other side only yields false. SerialNumber alone goes
            // through the null-safe static Equals. String comparison is ordinal.
            return ModelName.Equals(other.ModelName)
                   && Serie.Equals(other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14)
                   && Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                   && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
                   && Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14)
                   && Comparison.AreApproximatelyEqual(WedgeAngle, other.WedgeAngle, 1e-14)
                   && Comparison.AreApproximatelyEqual(Inset, other.Inset, 1e-14)
                   && WaveType == other.WaveType
                   && Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14)
                   && Offset.Equals(other.Offset);
        }

        /// <summary>
        /// Returns false for null or a non-wedge argument.
        /// </summary>
        public override bool Equals(object other)
        {
            var o = other as ConventionalWedgeSetup;
            return o != null && Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
