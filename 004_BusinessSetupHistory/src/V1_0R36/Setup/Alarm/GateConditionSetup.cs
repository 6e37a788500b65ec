/*
 * Value equality for a gate alarm condition: the gate ID, signal state and amplitude limit type
 * must all match, and the hash combines the same three fields so equal conditions hash alike.
 */
using System;
using BusinessSetupHistory.V1_0R36.Setup.Enums;

namespace BusinessSetupHistory.V1_0R36.Setup.Alarm
{
  public class GateConditionSetup : IEquatable<GateConditionSetup>
  {
    public uint GateID;

    public AlarmGateSignalState SignalState;

    public AlarmAmplitudeLimitType LimitType;

    public bool Equals(GateConditionSetup other)
    {
      if (other == null)
      {
        return false;
      }
      if (ReferenceEquals(this, other))
      {
        return true;
      }
      return GateID == other.GateID && SignalState == other.SignalState && LimitType == other.LimitType;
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
      // Exact type check: an instance of a derived type never equals this one through this
      // overload, even with equal fields.
      if (obj.GetType() != GetType())
      {
        return false;
      }
      return Equals((GateConditionSetup)obj);
    }

    public override int GetHashCode()
    {
      // Example with GateID 1 and underlying enum values 2 and 3: 1 * 397 = 397, XOR 2 gives 399,
      // 399 * 397 = 158403, XOR 3 gives 158400.
      int hash = (int)GateID;
      hash = (hash * 397) ^ (int)SignalState;
      return (hash * 397) ^ (int)LimitType;
    }
  }
}
