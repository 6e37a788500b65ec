/*
 * Holds one alarm condition as three optional values and gives it value equality, hashing and
 * copying, so two conditions with matching fields compare equal and a clone can be changed without
 * touching the source.
 */
using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R17.Setup.Enums;

namespace ModelSetupHistory.V1_0R17.Setup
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

            // Nullable comparisons are lifted: two nulls match, while a null against a value does
            // not.
            return GateID == other.GateID && IsSignaled == other.IsSignaled && ThicknessLimitType == other.ThicknessLimitType;
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact type check means an instance of a derived class never equals a base
            // instance here.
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
                // A null field hashes to 0, which fits the rule that two nulls compare equal.
                var result = GateID.GetHashCode();
                result = (result * 397) ^ IsSignaled.GetHashCode();
                return (result * 397) ^ ThicknessLimitType.GetHashCode();
            }
        }
        
        public AlarmConditionSetup Clone()
        {
            return new AlarmConditionSetup()
            {
                GateID = GateID,
                IsSignaled = IsSignaled,
                ThicknessLimitType = ThicknessLimitType,
            };
        }
    }
}
