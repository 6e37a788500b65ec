/*
 * Holds a wedge's identifying strings, dimensions, wave type, velocity and nested offset, with
 * value equality across every field. Strings and WaveType must match exactly, doubles within
 * AreApproximatelyEqual's tolerance, and Offset goes through ConventionalWedgeOffsetSetup's
 * Equals.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R44.Setup.Enums;

namespace BusinessSetupHistory.V1_0R44.Setup.Conventional
{
    public class ConventionalWedgeSetup : System.IEquatable<ConventionalWedgeSetup>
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
        /// This field has no initializer, so a new instance holds null here until one is assigned.
        /// </summary>
        public ConventionalWedgeOffsetSetup Offset;
        public double WedgeAngle;
        public double Inset;

        /// <summary>
        /// The &amp;&amp; chain reads fields in order and stops at the first mismatch. ModelName
        /// and Serie use ordinal, case-sensitive string.Equals. The two-argument Equals call is
        /// static object.Equals, so two null serial numbers are equal. A null other.Offset fails
        /// the final check.
        /// </summary>
        public bool Equals(ConventionalWedgeSetup other)
        {
            if (other == null) { return false; }
            if (this == other) { return true; }

            // ModelName, Serie and Offset must be non-null on this instance, or this line throws.
            // SerialNumber may be null on either side.
            return ModelName.Equals(other.ModelName) &&
                   Serie.Equals(other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   Angle.AreApproximatelyEqual(other.Angle) &&
                   Delay.AreApproximatelyEqual(other.Delay) &&
                   Length.AreApproximatelyEqual(other.Length) &&
                   Width.AreApproximatelyEqual(other.Width) &&
                   Height.AreApproximatelyEqual(other.Height) &&
                   WedgeAngle.AreApproximatelyEqual(other.WedgeAngle) &&
                   Inset.AreApproximatelyEqual(other.Inset) &&
                   WaveType == other.WaveType &&
                   Velocity.AreApproximatelyEqual(other.Velocity) &&
                   Offset.Equals(other.Offset);
        }

        public override bool Equals(object other)
        {
            var w = other as ConventionalWedgeSetup;
            return w != null && Equals(w);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
