/*
 * Describes a thickness alarm between a first gate event and an optional second one, with a limit
 * and a limit type; equality and hashing both use every field.
 */
using System;
using BusinessSetupHistory.V1_0R35.Setup.Enums;

namespace BusinessSetupHistory.V1_0R35.Setup.Alarm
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
        // Nullable comparison: two absent second gates match, but an absent one and a present one
        // do not.
        if (SecondGateID == other.SecondGateID)
        {
          // Limit is compared exactly with double.Equals rather than within DoublePrecision, which
          // keeps it consistent with the hash below; NaN equals NaN here.
          if (SecondEventType == other.SecondEventType && Limit.Equals(other.Limit))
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

    public override int GetHashCode()
    {
      int hash = (int)FirstGateID;
      hash = (hash * 397) ^ (int)FirstEventType;
      // A null SecondGateID or SecondEventType hashes as 0.
      hash = (hash * 397) ^ SecondGateID.GetHashCode();
      hash = (hash * 397) ^ SecondEventType.GetHashCode();
      hash = (hash * 397) ^ Limit.GetHashCode();
      return (hash * 397) ^ (int)LimitType;
    }
  }
}
