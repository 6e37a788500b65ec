/*
 * Holds one alarm condition as three nullable values (gate ID, signaled flag, thickness limit
 * type) with value equality, a matching hash and a copy method. Equals, GetHashCode and Clone each
 * touch all three fields, so a new field has to be added to all three of them.
 */
using System;

using ModelSetupHistory.V1_0R8.Setup.Enums;

namespace ModelSetupHistory.V1_0R8.Setup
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

            // An exact runtime type match is required, so an instance of a derived type is never
            // equal to this one.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((AlarmConditionSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // An empty nullable hashes to 0. For GateID 2, IsSignaled true and no limit type:
                // 2*397 ^ 1 = 795, then 795*397 ^ 0 = 315615.
                int hashCode = GateID.GetHashCode();

                hashCode = (hashCode * 397) ^ IsSignaled.GetHashCode();
                hashCode = (hashCode * 397) ^ ThicknessLimitType.GetHashCode();

                return hashCode;
            }
        }

        public AlarmConditionSetup Clone()
        {
            AlarmConditionSetup alarmConditionSetup = new AlarmConditionSetup();

            alarmConditionSetup.GateID = GateID;
            alarmConditionSetup.IsSignaled = IsSignaled;
            alarmConditionSetup.ThicknessLimitType = ThicknessLimitType;

            return alarmConditionSetup;
        }
    }
}
