/*
 * Describes an alarm condition on one gate by its ID, signal state and amplitude limit type. Value
 * equality and the hash both use exactly these three fields, so equal conditions hash alike.
 */
using System;
using BusinessSetupHistory.V1_0R24.Setup.Enums;

namespace BusinessSetupHistory.V1_0R24.Setup.Alarm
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
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requiring the exact type means a derived instance with identical fields still
            // compares unequal.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((GateConditionSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: GateID 2 with enum int values 1 and 0 gives ((2*397)^1)*397^0 = 315615;
                // under unchecked, a GateID above int.MaxValue starts the hash negative instead of
                // throwing.
                int hashCode = (int)GateID;
                hashCode = (hashCode * 397) ^ (int)SignalState;
                hashCode = (hashCode * 397) ^ (int)LimitType;
                return hashCode;
            }
        }
    }
}
