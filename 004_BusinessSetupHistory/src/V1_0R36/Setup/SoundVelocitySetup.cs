/*
 * Pairs a wave type with a total sound velocity; two instances are equal only with the same wave
 * type and a bit-exact velocity, with no tolerance.
 */
using System;
using BusinessSetupHistory.V1_0R36.Setup.Enums;

namespace BusinessSetupHistory.V1_0R36.Setup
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

      return WaveType == other.WaveType &&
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
