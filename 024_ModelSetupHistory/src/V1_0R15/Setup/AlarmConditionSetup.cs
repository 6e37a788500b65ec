using System;
using ModelSetupHistory.V1_0R15.Setup.Enums;

namespace ModelSetupHistory.V1_0R15.Setup
{
    /// <summary>
    /// One condition of an alarm. All fields are nullable, so an unset value is stored as null and
    /// compares equal only to another null.
    /// </summary>
    public class AlarmConditionSetup : IEquatable<AlarmConditionSetup>
    {
        /// <summary>
        /// ID of the gate to verify
        /// </summary>
        public uint? GateID;

        /// <summary>
        /// Asserts if an indication if found on the gate designed with GateID
        /// </summary>
        public bool? IsSignaled;

        /// <summary>
        /// Type of thickness limit to check on the gate already designed with GateID
        /// </summary>
        public ThicknessLimitType? ThicknessLimitType;

        #region IEquatable

        /// <summary>
        /// Determines whether the specified <see cref="AlarmConditionSetup" /> is equal to the current <see
        /// cref="AlarmConditionSetup" />.
        /// </summary>
        /// <param name="other">The other alarm to check for equality.</param>
        /// <returns><c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.</returns>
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

            // Nullable comparisons: null equals null, and null never equals a value.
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

        /// <summary>
        /// Returns a hash code for this object
        /// </summary>
        /// <returns>The hash code for the current object</returns>
        public override int GetHashCode()
        {
            // unchecked lets the multiplication by 397 wrap on overflow instead of throwing in
            // checked builds. Null fields hash to 0.
            unchecked
            {
                var hashCode = GateID.GetHashCode();
                hashCode = (hashCode * 397) ^ IsSignaled.GetHashCode();
                hashCode = (hashCode * 397) ^ ThicknessLimitType.GetHashCode();
                return hashCode;
            }
        }

        #endregion

        /// <summary>
        /// Clone this instance.
        /// </summary>
        /// <returns>Deep copy of this instance</returns>
        public AlarmConditionSetup Clone()
        {
            // Every field is a value type, so copying the fields yields an independent instance.
            return new AlarmConditionSetup
            {
                GateID = GateID,
                IsSignaled = IsSignaled,
                ThicknessLimitType = ThicknessLimitType
            };
        }
    }
}
