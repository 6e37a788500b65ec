/*
 * Pairs a wave type with a total velocity and compares both exactly.
 */
using System;

using BusinessSetupHistory.V1_0R47.Setup.Enums;

namespace BusinessSetupHistory.V1_0R47.Setup
{
    public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
    {
        public WaveType WaveType;
        public double TotalVelocity;

        #region IEquatable

        public bool Equals(SoundVelocitySetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // The velocity uses double.Equals, an exact match with no tolerance, unlike the
            // approximate comparisons elsewhere. Under double.Equals, NaN equals NaN.
            return WaveType == other.WaveType && TotalVelocity.Equals(other.TotalVelocity);
        }
        public override bool Equals(object obj) { return Equals(obj as SoundVelocitySetup); }
        public override int GetHashCode() { return base.GetHashCode(); }
        #endregion
    }
}
