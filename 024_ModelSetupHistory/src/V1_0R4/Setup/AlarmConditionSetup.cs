using System;
using ModelSetupHistory.V1_0R4.Setup.Enums;

namespace ModelSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// AlarmConditionSetup representation.
    /// </summary>
    public class AlarmConditionSetup : IEquatable<AlarmConditionSetup>
    {
        /// <summary>
        /// Associated GateID.
        /// </summary>
        public uint? GateID;

        /// <summary>
        /// Indicates if the associated gate is signaled.
        /// </summary>
        public bool? IsSignaled;

        /// <summary>
        /// Type of thickness limit when the associated gate measurement criteria is thickness.
        /// </summary>
        public ThicknessLimitType? ThicknessLimitType;

        /// <summary>
        /// Determines whether the specified object is equal to the current object, using all serialized parameters.
        /// </summary>
        public bool Equals(AlarmConditionSetup other)
        {
            // A null argument is never equal; the reference check only skips the field comparison.
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // All three fields are nullable, so two unset values compare equal and an unset value
            // never equals a set one.
            return GateID == other.GateID
                   && IsSignaled == other.IsSignaled
                   && ThicknessLimitType == other.ThicknessLimitType;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object, using all serialized parameters.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // Requires the exact runtime type, so a derived instance never equals a base one.
            if (obj.GetType() != GetType()) { return false; }
            return Equals((AlarmConditionSetup)obj);
        }

        /// <summary>
        /// Hash Code Calculation, using all serialized parameters.
        /// </summary>
        public override int GetHashCode()
        {
            // Wraps on overflow instead of throwing, even if the project enables overflow
            // checking.
            unchecked
            {
                // An unset nullable hashes to 0. For example, GateID 2, IsSignaled true and no
                // limit type give ((2 * 397) ^ 1) * 397 ^ 0 = 315615.
                var hashCode = GateID.GetHashCode();
                hashCode = (hashCode * 397) ^ IsSignaled.GetHashCode();
                hashCode = (hashCode * 397) ^ ThicknessLimitType.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Method to get a deep copy of the object.
        /// </summary>
        public AlarmConditionSetup Clone()
        {
            // Every field is a nullable value type, so a field-by-field copy already shares
            // nothing with the original.
            return new AlarmConditionSetup
            {
                GateID = GateID,
                IsSignaled = IsSignaled,
                ThicknessLimitType = ThicknessLimitType
            };
        }
    }
}
