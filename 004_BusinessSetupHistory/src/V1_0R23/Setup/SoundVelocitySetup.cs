/*
 * Pairs a wave type with a total velocity, with exact equality over both.
 */
using System;
using BusinessSetupHistory.V1_0R23.Setup.Enums;

namespace BusinessSetupHistory.V1_0R23.Setup
{
    public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
    {
        public WaveType WaveType;
        public double TotalVelocity;

        public bool Equals(SoundVelocitySetup other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            // double.Equals compares without tolerance, so 1500.0 and 1500.0000000001 differ,
            // while NaN equals NaN.
            return WaveType == other.WaveType && TotalVelocity.Equals(other.TotalVelocity);
        }

        public override bool Equals(object obj) => Equals(obj as SoundVelocitySetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
