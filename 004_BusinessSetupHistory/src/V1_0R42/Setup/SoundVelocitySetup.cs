/*
 * Pairs a wave type with a velocity. Equality needs the same wave type and a velocity that is
 * exactly equal under double.Equals, with no tolerance.
 */
using System;

using BusinessSetupHistory.V1_0R42.Setup.Enums;

namespace BusinessSetupHistory.V1_0R42.Setup
{
    /// <summary>
    /// isOk: 2021-08-11.
    /// </summary>
    public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
    {
        public WaveType WaveType;
        public double TotalVelocity;

        public bool Equals(SoundVelocitySetup other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            return WaveType == other.WaveType && TotalVelocity.Equals(other.TotalVelocity);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SoundVelocitySetup);
        }

        public override int GetHashCode()
        {
            // This is the reference-based hash inherited from object.
            return base.GetHashCode();
        }
    }
}
