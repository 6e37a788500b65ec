/*
 * Describes a wedge by its identity strings, geometry, wave type, velocity, offsets, wedge angle
 * and inset. Two wedges are compared field by field, using the 1e-14 tolerance for every double.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R5.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R5.Setup.Conventional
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
        /// Compared as a whole through its own Equals, so all three offsets must match as well.
        /// </summary>
        public ConventionalWedgeOffsetSetup Offset;

        public double WedgeAngle;

        public double Inset;

        #region Implementation of IEquatable<ConventionalWedgeSetup>

        public bool Equals(ConventionalWedgeSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // ModelName, Serie and Offset are compared through instance calls, so they must be
            // non-null on this instance or the call throws NullReferenceException. SerialNumber
            // goes through the static object.Equals, where null matches only null. Offset.Equals
            // resolves to the typed ConventionalWedgeOffsetSetup comparison.
            return
                ModelName.Equals(other.ModelName) &&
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

        #endregion

        #region Overrides of Object

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalWedgeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
