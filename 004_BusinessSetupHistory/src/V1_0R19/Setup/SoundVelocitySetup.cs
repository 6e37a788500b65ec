/*
 * Pairs a wave type with a total velocity and compares two such values exactly.
 */
using System;
using BusinessSetupHistory.V1_0R19.Setup.Enums;

namespace BusinessSetupHistory.V1_0R19.Setup
{
    /// <summary>
    /// Inspection setup raw data: SoundVelocitySetup
    /// </summary>
    public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
    {
        public WaveType WaveType;

        public double TotalVelocity;

        public bool Equals(SoundVelocitySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // TotalVelocity uses double.Equals with no tolerance, so 5900.0 and 5900.0000001
            // differ, while NaN matches NaN.
            return WaveType == other.WaveType && TotalVelocity.Equals(other.TotalVelocity);
        }

        public override bool Equals(object obj)
        {
            // A null or non-SoundVelocitySetup argument yields false through as.
            return Equals(obj as SoundVelocitySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
