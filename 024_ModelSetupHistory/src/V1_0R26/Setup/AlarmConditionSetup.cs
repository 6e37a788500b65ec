namespace ModelSetupHistory.V1_0R26.Setup
{
    using System;

    using ModelSetupHistory.V1_0R26.Setup.Enums;

    /// <summary>
    /// Each field is nullable; an unset field stands apart from every set value.
    /// </summary>
    public class AlarmConditionSetup : IEquatable<AlarmConditionSetup>
    {
        public uint? GateID;
        public bool? IsSignaled;
        public ThicknessLimitType? ThicknessLimitType;

        /// <summary>
        /// Returns true if this instance is equal to the other instance parameter.
        /// </summary>
        /// <param name="other"> The instance to compare with </param>
        /// <returns> True if the values of this instance are equal to the values of the instance parameter, otherwise false. </returns>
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

            // Lifted == makes null match only null for each field.
            return this.GateID == other.GateID && this.IsSignaled == other.IsSignaled &&
                   this.ThicknessLimitType == other.ThicknessLimitType;
        }

        /// <summary>
        /// Returns true if this instance is equal to the other instance parameter.
        /// </summary>
        /// <param name="obj"> The instance to compare with </param>
        /// <returns> True if the values of this instance are equal to the values of the instance parameter, otherwise false. </returns>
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

            // Requires the exact same runtime type, so a subclass instance never compares equal.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((AlarmConditionSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null nullable hashes to 0. The unchecked block lets the multiply by 397 wrap
                // on overflow instead of throwing.
                var hashCode = this.GateID.GetHashCode();
                hashCode = (hashCode * 397) ^ this.IsSignaled.GetHashCode();
                hashCode = (hashCode * 397) ^ this.ThicknessLimitType.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// All three fields are nullable value types, so the copy is fully independent.
        /// </summary>
        public AlarmConditionSetup Clone()
        {
            return new AlarmConditionSetup
            {
                GateID = this.GateID,
                IsSignaled = this.IsSignaled,
                ThicknessLimitType = this.ThicknessLimitType
            };
        }
    }
}
