/*
 * Holds one encoder's identifier, type, resolution, tolerance, polarity, direction mode and reset
 * flag, and compares encoders by value. Unlike most setups here, the doubles are compared with
 * exact double.Equals, not an approximate tolerance.
 */
using System;
using BusinessSetupHistory.V1_0R37.Setup.Enums;


namespace BusinessSetupHistory.V1_0R37.Setup
{
  public class EncoderSetup :
    IEquatable<EncoderSetup>
  {
    public uint Identifier;
    public EncoderType EncoderType;
    public double Resolution;
    public double Tolerance;
    public Polarity Polarity;
    public DirectionMode DirectionMode;
    public bool ResetOtherEncoderOnCount;

    /// <summary>
    /// Resolution and Tolerance must match bit for bit through double.Equals, so 0.1 against
    /// 0.1000000000000001 counts as different.
    /// </summary>
    public bool Equals(EncoderSetup other)
    {
      if (other is null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      return Identifier == other.Identifier &&
             EncoderType == other.EncoderType &&
             Resolution.Equals(other.Resolution) &&
             Tolerance.Equals(other.Tolerance) &&
             Polarity == other.Polarity &&
             DirectionMode == other.DirectionMode &&
             ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
    }

    public override bool Equals(object obj)
    {
      if (obj is null)
      {
        return false;
      }

      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      // Requires the same runtime type, so a subclass instance never equals a base EncoderSetup
      // through this overload.
      if (obj.GetType() != GetType())
      {
        return false;
      }

      return Equals((EncoderSetup)obj);
    }

    public override int GetHashCode()
    {
      // Each field is mixed into the hash by multiplying by 397 and XORing. unchecked lets the
      // integer overflow wrap instead of throwing.
      unchecked
      {
        int hashCode = (int)Identifier;
        hashCode = (hashCode * 397) ^ (int)EncoderType;
        hashCode = (hashCode * 397) ^ Resolution.GetHashCode();
        hashCode = (hashCode * 397) ^ Tolerance.GetHashCode();
        hashCode = (hashCode * 397) ^ (int)Polarity * 397;
        hashCode = (hashCode * 397) ^ (int)DirectionMode;
        return hashCode;
      }
    }
  }
}
