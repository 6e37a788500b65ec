/*
 * Describes an alarm condition on one gate by its ID, signal state and amplitude limit type, with
 * exact value equality and a hash code combined from the same three fields.
 */
using System;
using BusinessSetupHistory.V1_0R33.Setup.Enums;

namespace BusinessSetupHistory.V1_0R33.Setup.Alarm
{
    public class GateConditionSetup : IEquatable<GateConditionSetup>
    {
        public uint GateID;
        public AlarmGateSignalState SignalState;
        public AlarmAmplitudeLimitType LimitType;

        public bool Equals(GateConditionSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return GateID == other.GateID
                   && SignalState == other.SignalState
                   && LimitType == other.LimitType;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact runtime type, so a derived instance is never equal.
            if (obj.GetType() != GetType()) return false;
            return Equals((GateConditionSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The uint ID is cast to int inside unchecked, so IDs above int.MaxValue wrap to
                // negative values instead of throwing. Each later field is mixed in by multiplying
                // by 397 and XOR-ing.
                int hashCode = (int) GateID;
                hashCode = (hashCode * 397) ^ (int) SignalState;
                hashCode = (hashCode * 397) ^ (int) LimitType;
                return hashCode;
            }
        }
    }
}
