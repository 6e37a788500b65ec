/*
 * Alarm condition on a thickness measured from a first gate event and an optional second one,
 * checked against Limit by LimitType. Instances are compared and hashed as values.
 */
using System;
using BusinessSetupHistory.V1_0R32.Setup.Enums;

namespace BusinessSetupHistory.V1_0R32.Setup.Alarm
{
  public class ThicknessConditionSetup : IEquatable<ThicknessConditionSetup>
  {
    public uint FirstGateID;
    public GateEventType FirstEventType;
    public uint? SecondGateID;
    public GateEventType? SecondEventType;
    public double Limit;
    public AlarmThicknessLimitType LimitType;

    public bool Equals(ThicknessConditionSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // SecondGateID and SecondEventType use lifted ==, so two nulls match and null never matches
      // a value. Limit uses double.Equals, which is exact, so 2.0 and 2.0000001 differ.
      return FirstGateID == other.FirstGateID &&
             FirstEventType == other.FirstEventType &&
             SecondGateID == other.SecondGateID &&
             SecondEventType == other.SecondEventType &&
             Limit.Equals(other.Limit) &&
             LimitType == other.LimitType;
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

      if (obj.GetType() != GetType())
      {
        return false;
      }

      return Equals((ThicknessConditionSetup)obj);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        var hashCode = FirstGateID.GetHashCode();
        hashCode = (hashCode * 397) ^ FirstEventType.GetHashCode();
        // GetHashCode on a null nullable returns 0, so an absent second gate hashes like gate 0
        // while still comparing unequal to it.
        hashCode = (hashCode * 397) ^ SecondGateID.GetHashCode();
        hashCode = (hashCode * 397) ^ SecondEventType.GetHashCode();
        hashCode = (hashCode * 397) ^ Limit.GetHashCode();
        hashCode = (hashCode * 397) ^ LimitType.GetHashCode();
        return hashCode;
      }
    }
  }
}
