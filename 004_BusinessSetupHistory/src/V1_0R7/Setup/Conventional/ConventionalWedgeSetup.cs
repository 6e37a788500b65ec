/*
 * Describes a conventional wedge: identity strings, angle, delay, three dimensions, wave type,
 * velocity, wedge angle, inset and a nested offset. Equals compares every field, with doubles
 * within 1e-14 and the wave type exactly. The offset goes to ConventionalWedgeOffsetSetup.Equals.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R7.Setup.Enums;

namespace BusinessSetupHistory.V1_0R7.Setup.Conventional
{
    public class ConventionalWedgeSetup : IEquatable<ConventionalWedgeSetup>
    {
        public string ModelName;
        public string Serie;
        public string SerialNumber;
        /// <summary>
        /// Angle and WedgeAngle are separate fields, and Equals checks both.
        /// </summary>
        public double Angle;

        public double Delay;
        /// <summary>
        ///     Distance along the X axis
        /// </summary>
        public double Length;
        /// <summary>
        ///     Distance along the Z axis
        /// </summary>
        public double Width;
        /// <summary>
        ///     Distance along the Y axis
        /// </summary>
        public double Height;
        
        /// <summary>
        /// Compared exactly as an enum value.
        /// </summary>
        public WaveType WaveType;

        public double Velocity;

        /// <summary>
        /// Compared last, through ConventionalWedgeOffsetSetup's typed Equals.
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

            // ModelName, Serie and Offset are reached through their own instance Equals, so this
            // instance needs them non-null. SerialNumber goes through the static object.Equals,
            // which accepts null on both sides.
            return ModelName.Equals(other.ModelName) && Serie.Equals(other.Serie) && Equals(SerialNumber, other.SerialNumber)
                                                     && Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14) 
                                                     && Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14) 
                                                     && Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                                                     && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
                                                     && Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) 
                                                     && Comparison.AreApproximatelyEqual(WedgeAngle, other.WedgeAngle, 1e-14)
                                                     && Comparison.AreApproximatelyEqual(Inset, other.Inset, 1e-14) 
                                                     && WaveType == other.WaveType && Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14) 
                                                     && Offset.Equals(other.Offset);
        }

        /// <summary>
        /// A null or different-type argument fails the as cast and returns false before any field
        /// is read.
        /// </summary>
        public override bool Equals(object other)
        {
            ConventionalWedgeSetup wedge;
            wedge = other as ConventionalWedgeSetup;
            return wedge != null && Equals(wedge);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
