/*
 * Describes a conventional wedge: identification strings, angles, delay, dimensions, wave type,
 * velocity and a ConventionalWedgeOffsetSetup. Equality covers all of them, with the doubles
 * matched by AreApproximatelyEqual at 1e-14, the wave type compared exactly, and the offset
 * compared through ConventionalWedgeOffsetSetup.Equals.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R33.Setup.Enums;

namespace BusinessSetupHistory.V1_0R33.Setup.Conventional
{
    //---------------------------------------------------------------------------------------
    // ConventionalWedgeSetup
    /// <summary>
    /// Description of a conventional wedge.
    /// </summary>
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
        public ConventionalWedgeOffsetSetup Offset;

        public double WedgeAngle;
        public double Inset;

        //-----------------------------------------------------------------------------------
        public bool Equals(ConventionalWedgeSetup other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // ModelName, Serie and Offset of this instance are called directly, so they must be
            // non-null before comparing, or a NullReferenceException follows. SerialNumber goes
            // through the static Equals and may be null on both sides. Nulls on the other instance
            // only make this method return false.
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

        //-----------------------------------------------------------------------------------
        public override bool Equals(object other)
        {
            // A null or non-wedge argument becomes null through as, and the typed Equals then
            // returns false.
            return Equals(other as ConventionalWedgeSetup);
        }

        //-----------------------------------------------------------------------------------
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
