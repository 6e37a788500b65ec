using System;
using ModelSetupHistory.V1_0R2.Setup.Enums;

namespace ModelSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Setup of one alarm condition.
    /// </summary>
    public class AlarmConditionSetup : IEquatable<AlarmConditionSetup>
    {
        /// <summary>
        /// Identifier of control"s gates.
        /// </summary>
        public uint? GateID;

        /// <summary>
        /// Tells whether control is signaled.
        /// </summary>
        public bool? IsSignaled;

        /// <summary>
        /// Threshold limit type.
        /// </summary>
        public ThicknessLimitType? ThicknessLimitType;

        /// <summary>
        /// Indicates whether this instance is equal to a specified object.
        /// </summary>
        public bool Equals(AlarmConditionSetup other)
        {
            // A null argument is never equal, so callers can compare against an absent condition
            // without a guard.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The nullable fields use lifted equality: two nulls match, but null and any value do
            // not.
            return
                GateID == other.GateID &&
                IsSignaled == other.IsSignaled &&
                ThicknessLimitType == other.ThicknessLimitType;
        }

        /// <summary>
        /// Checks equality with a specified object.
        /// </summary>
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

            // Only an exact type match can be equal, so a derived instance never equals a base one
            // even with the same field values.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((AlarmConditionSetup)obj);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        public override int GetHashCode() =>
            ((GateID.GetHashCode() * 397) ^ IsSignaled.GetHashCode()) * 397 ^ ThicknessLimitType.GetHashCode();
        
        /// <summary>
        /// Creates a copy of alarm condition setup.
        /// </summary>
        public AlarmConditionSetup Clone() =>
            new AlarmConditionSetup
            {
                GateID = GateID,
                IsSignaled = IsSignaled,
                ThicknessLimitType = ThicknessLimitType
            };
    }
}
