/*
 * Holds one alarm condition, made up of a gate id, a signaled flag and an optional thickness
 * limit, all stored as nullable fields. Equality compares all three fields by value, and Clone
 * builds a new instance field by field.
 */
using System;
using Enums = ModelSetupHistory.V1_0R1.Setup.Enums;

namespace ModelSetupHistory.V1_0R1.Setup
{
    public class AlarmConditionSetup : IEquatable<AlarmConditionSetup>
    {
        public uint? GateID;
        public bool? IsSignaled;
        public Enums.ThicknessLimitType? ThicknessLimitType;

        public bool Equals(AlarmConditionSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return GateID == other.GateID &&
                   IsSignaled == other.IsSignaled &&
                   ThicknessLimitType == other.ThicknessLimitType;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact-type check means an instance of a derived class is never equal to a base
            // instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((AlarmConditionSetup) obj);
        }

        public override int GetHashCode()
        {
            // Combines the fields with multiply-by-397 and XOR inside unchecked, so overflow wraps
            // instead of throwing. A null field hashes to 0, which agrees with Equals treating two
            // nulls as equal.
            unchecked
            {
                var hashCode = GateID.GetHashCode();
                hashCode = (hashCode*397) ^ IsSignaled.GetHashCode();
                hashCode = (hashCode*397) ^ ThicknessLimitType.GetHashCode();
                return hashCode;
            }
        }

        public AlarmConditionSetup Clone()
        {
            return new AlarmConditionSetup
            {
                GateID = GateID,
                IsSignaled = IsSignaled,
                ThicknessLimitType = ThicknessLimitType
            };
        }
    }
}
