/*
 * Holds one alarm condition in three nullable fields with value equality. Instances are equal when
 * every field matches, with null matching only null, and the hash mixes the same fields. Clone
 * builds a new instance holding the same values.
 */
using ModelSetupHistory.V1_0R29.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R29.Setup
{
    public class AlarmConditionSetup: IEquatable<AlarmConditionSetup>
    {
        public uint? GateID;
        public bool? IsSignaled;
        public ThicknessLimitType? ThicknessLimitType;

        public bool Equals(AlarmConditionSetup other)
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
                   IsSignaled == other.IsSignaled &&
                   ThicknessLimitType == other.ThicknessLimitType;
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

            // The exact type check means an instance of a derived type never equals a base
            // instance here.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((AlarmConditionSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // For example, GateID 1, IsSignaled true and Minimum give ((397 ^ 1) * 397) ^ 1 =
                // 157213, while all-null fields give 0.
                return ((GateID.GetHashCode() * 397) ^ IsSignaled.GetHashCode()) * 397 ^ ThicknessLimitType.GetHashCode();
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
