/*
 * Pairs a wave type with its velocity and compares both exactly.
 */
using System;
using BusinessSetupHistory.V1_0R37.Setup.Enums;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R37.Setup
{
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

            // TotalVelocity has no tolerance here, so 5900.0 and 5900.0000001 differ. The context
            // group's velocity matching calls this Equals and inherits that exactness.
            return WaveType.Equals(other.WaveType) &&
                   TotalVelocity.Equals(other.TotalVelocity);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SoundVelocitySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
