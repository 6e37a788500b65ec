/*
 * Links one inspection axis to one encoder identifier and compares links by both values.
 * EncodingSetup sorts these links by Axis before comparing its lists.
 */
using System;
using BusinessSetupHistory.V1_0R37.Setup.Enums;


namespace BusinessSetupHistory.V1_0R37.Setup
{
  /// <summary>
  /// Represents the link between an encoder and an inspection axis.
  /// </summary>
  public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
  {
    public bool Equals(InspectionEncoderSetup other)
    {
      if (other is null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      return Axis == other.Axis && EncoderIdentifier == other.EncoderIdentifier;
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

      // Requires the same runtime type, so a derived instance never equals a base one through this
      // overload.
      if (obj.GetType() != GetType())
      {
        return false;
      }

      return Equals((InspectionEncoderSetup)obj);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        var hashCode = (int)Axis;
        // * binds tighter than ^, so this is (Axis * 397) XOR identifier. For example, Axis 1 and
        // identifier 2 give 397 ^ 2 = 399.
        hashCode = hashCode * 397 ^ (int)EncoderIdentifier;
        return hashCode;
      }
    }

    public EncoderAxis Axis;
    public uint EncoderIdentifier;
  }
}
