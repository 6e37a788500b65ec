using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R31.Setup.Enums;

namespace BusinessSetupHistory.V1_0R31.Setup
{
  [Serializable]
  public class EncoderSetup : IEquatable<EncoderSetup>
  {
    /// <summary>
    /// Encoder Identifier
    /// </summary>
    public uint Identifier;

    /// <summary>
    /// How encoder variations are used (Speed/Position)
    /// </summary>
    public EncoderType EncoderType;

    /// <summary>
    /// Travel distance (in millimeter) for each clock cycle of the encoder
    /// </summary>
    public double Resolution;

    /// <summary>
    /// Polarity to decode around 0 position (as needed)
    /// </summary>
    public Polarity Polarity;

    /// <summary>
    /// Way of decoding pulses, depends on hardware
    /// </summary>
    public DirectionMode DirectionMode;

    /// <summary>
    /// Tells whether the host clicker reset counter encoder resets or not the other encoder.
    /// </summary>
    public bool ResetOtherEncoderOnCount;

    /// <summary>
    /// Return true if equal
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public bool Equals(EncoderSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // Resolution is compared exactly with double.Equals, not within a tolerance.
      return Identifier == other.Identifier &&
             EncoderType == other.EncoderType &&
             Resolution.Equals(other.Resolution) &&
             Polarity == other.Polarity && 
             DirectionMode == other.DirectionMode &&
             ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
    }

    /// <summary>
    /// Return true if equal
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override bool Equals(object obj)
    {
      if (obj == null)
      {
        return false;
      }

      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      // The runtime types must match exactly, so a derived instance never equals a base one.
      if (obj.GetType() != GetType())
      {
        return false;
      }

      return Equals((EncoderSetup) obj);
    }

    /// <summary>
    /// Create the HashCode for EncoderSetup class
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
      unchecked
      {
        // In the unchecked cast, identifiers above int.MaxValue wrap to negative numbers.
        // ResetOtherEncoderOnCount is left out of the hash, and equal setups still hash alike.
        var hashCode = (int)Identifier;
        hashCode = (hashCode * 397) ^ (int)EncoderType;
        hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
        // * binds tighter than ^, so Polarity is multiplied by 397 before it is mixed in.
        hashCode = (hashCode * 397) ^ (int)Polarity * 397;
        hashCode = (hashCode * 397) ^ (int)DirectionMode;
        return hashCode;
      }
    }
  }
}
