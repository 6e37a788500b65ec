/*
 * Describes an alarm condition by three optional values: a gate ID, a signaled flag and a
 * thickness limit type. It has value equality, a combined hash and a field-by-field Clone.
 */
using System;
using ModelSetupHistory.V1_0R21.Setup.Enums;

namespace ModelSetupHistory.V1_0R21.Setup
{
    public class AlarmConditionSetup : IEquatable<AlarmConditionSetup>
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

            // Lifted == on each nullable field treats two unset values as equal and an unset value
            // against a set one as unequal.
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

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((AlarmConditionSetup)obj);
        }

        public override int GetHashCode()
        {
            // An unset nullable hashes to 0. Gate 5, signaled true and no limit type give ((5 *
            // 397) ^ 1) * 397 ^ 0 = 1984 * 397 = 787648.
            return ((GateID.GetHashCode() * 397) ^ IsSignaled.GetHashCode()) * 397 ^ ThicknessLimitType.GetHashCode();
        }

        public AlarmConditionSetup Clone()
        {
            return new AlarmConditionSetup
            {
                GateID = GateID,
                IsSignaled = IsSignaled,
                ThicknessLimitType = ThicknessLimitType,
            };
        }
    }
}
