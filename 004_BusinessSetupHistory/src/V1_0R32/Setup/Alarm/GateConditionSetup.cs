/*
 * Alarm condition tied to one gate by ID, with the signal state and amplitude limit type to test;
 * instances are compared and hashed as values.
 */
using System;
using BusinessSetupHistory.V1_0R32.Setup.Enums;

namespace BusinessSetupHistory.V1_0R32.Setup.Alarm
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

      return GateID == other.GateID &&
             SignalState == other.SignalState &&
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

      // The exact runtime type is required, so an instance of a derived type never equals a
      // GateConditionSetup through this override.
      if (obj.GetType() != GetType())
      {
        return false;
      }

      return Equals((GateConditionSetup)obj);
    }

    public override int GetHashCode()
    {
      // unchecked lets the multiply by 397 wrap on overflow instead of throwing in a checked
      // build.
      unchecked
      {
        var hashCode = GateID.GetHashCode();
        hashCode = (hashCode * 397) ^ SignalState.GetHashCode();
        hashCode = (hashCode * 397) ^ LimitType.GetHashCode();
        return hashCode;
      }
    }
  }
}
