/*
 * Holds one alarm condition as three optional values: a gate ID, a signaled flag and a thickness
 * limit kind. It gives them value equality, a matching hash and a field-by-field copy. Each field
 * is nullable, so an unset value never matches a set one.
 */
using System;
using ModelSetupHistory.V1_0R12.Setup.Enums;

namespace ModelSetupHistory.V1_0R12.Setup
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

            if (this == other)
            {
                return true;
            }

            // With nullable values, two unset fields match, and an unset field never matches a set
            // one.
            return GateID == other.GateID && IsSignaled == other.IsSignaled && ThicknessLimitType == other.ThicknessLimitType;
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }

            // The exact type check means an instance of a subclass never equals an instance of
            // this class.
            return obj.GetType() == GetType() && Equals((AlarmConditionSetup)obj);
        }

        /// <summary>
        /// An unset field hashes as 0, which is what Nullable&lt;T&gt;.GetHashCode returns when it
        /// has no value.
        /// </summary>
        public override int GetHashCode()
        {
            // ReSharper disable BaseObjectGetHashCodeCallInGetHashCode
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
