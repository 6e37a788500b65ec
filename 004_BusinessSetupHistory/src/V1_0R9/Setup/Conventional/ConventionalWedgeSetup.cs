/*
 * Describes a conventional wedge: identity strings, geometry, wave type, velocity and a nested
 * offset, compared field by field. Equals(object) rejects null and other types. The typed Equals
 * then checks strings, approximate doubles and the wave type in one short-circuited chain and ends
 * with ConventionalWedgeOffsetSetup.Equals.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R9.Setup.Enums;

namespace BusinessSetupHistory.V1_0R9.Setup.Conventional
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

            // ModelName, Serie and Offset have their own Equals called, so on this side they must
            // be non-null for the comparison to run. SerialNumber goes through static Equals, so
            // either side may hold null there. The chain stops at the first mismatch, so Offset is
            // reached only when every other field matches.
            return ModelName.Equals(other.ModelName) && 
                    Serie.Equals(other.Serie) &&
                    Equals(SerialNumber, other.SerialNumber) &&
                    Comparison.AreApproximatelyEqual(Angle, other.Angle) &&
                    Comparison.AreApproximatelyEqual(Delay, other.Delay) &&
                    Comparison.AreApproximatelyEqual(Length, other.Length) &&
                    Comparison.AreApproximatelyEqual(Width, other.Width) &&
                    Comparison.AreApproximatelyEqual(Height, other.Height) &&
                    Comparison.AreApproximatelyEqual(WedgeAngle, other.WedgeAngle) &&
                    Comparison.AreApproximatelyEqual(Inset, other.Inset) &&
                    WaveType == other.WaveType &&
                    Comparison.AreApproximatelyEqual(Velocity, other.Velocity) && 
                    Offset.Equals(other.Offset);
        }

        public override bool Equals(object other)
        {
            var instance = other as ConventionalWedgeSetup;
            return instance != null && Equals(instance);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
