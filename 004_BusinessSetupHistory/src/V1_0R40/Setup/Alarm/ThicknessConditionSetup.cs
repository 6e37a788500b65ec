using System;
using BusinessSetupHistory.V1_0R40.Setup.Enums;

namespace BusinessSetupHistory.V1_0R40.Setup.Alarm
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
      if (FirstGateID == other.FirstGateID && FirstEventType == other.FirstEventType)
      {
        uint? num = SecondGateID;
        uint? num2 = other.SecondGateID;
        // Both HasValue and the value are compared. Two nulls are equal, and null never equals 0.
        if (num.GetValueOrDefault() == num2.GetValueOrDefault() & num.HasValue == num2.HasValue)
        {
          GateEventType? num3 = SecondEventType;
          GateEventType? num4 = other.SecondEventType;
          // Limit uses exact double equality with no tolerance, unlike the setups that compare
          // with BusinessSetup.DoublePrecision.
          if (num3.GetValueOrDefault() == num4.GetValueOrDefault() & num3.HasValue == num4.HasValue && Limit.Equals(other.Limit))
          {
            return LimitType == other.LimitType;
          }
        }
      }
      return false;
    }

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
      if (obj.GetType() != GetType())
      {
        return false;
      }
      return Equals((ThicknessConditionSetup)obj);
    }

    /// <summary>
    /// A nullable's hash is 0 for null, so a missing second gate hashes like gate 0. Equals still
    /// tells the two apart.
    /// </summary>
    public override int GetHashCode()
    {
      int num = (int)FirstGateID;
      int firstEventType = (int)FirstEventType;
      int num2 = (num * 397) ^ firstEventType;
      int hashCode = SecondGateID.GetHashCode();
      int num3 = (num2 * 397) ^ hashCode;
      hashCode = SecondEventType.GetHashCode();
      int num4 = (num3 * 397) ^ hashCode;
      hashCode = Limit.GetHashCode();
      int num5 = (num4 * 397) ^ hashCode;
      int limitType = (int)LimitType;
      return (num5 * 397) ^ limitType;
    }
  }
}
