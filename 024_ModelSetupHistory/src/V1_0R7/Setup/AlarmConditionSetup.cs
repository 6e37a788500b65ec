/*
 * Describes one alarm condition by an optional gate id, an optional signal state and an optional
 * thickness limit type. It provides value equality, a 397-based combined hash and a field copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R7.Setup.Enums;

namespace ModelSetupHistory.V1_0R7.Setup
{
    public class AlarmConditionSetup : IEquatable<AlarmConditionSetup>
    {
        #region Members

        public uint? GateID; //the gate on which to check its signal
        public bool? IsSignaled; //gate's signal of interest.  False = UnSignaled; True = Signaled
        public ThicknessLimitType? ThicknessLimitType;

        #endregion Members

        #region Operators

        public bool Equals(AlarmConditionSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Nullable comparisons treat two nulls as equal and a null against a value as unequal,
            // so an unset field matches only another unset one.
            return GateID == other.GateID && IsSignaled == other.IsSignaled && ThicknessLimitType == other.ThicknessLimitType;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // The exact runtime type must match, so instances of derived types are never equal to
            // this type.
            if (obj.GetType() != this.GetType()) { return false; }
            return Equals((AlarmConditionSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Nullable GetHashCode gives 0 for null, so a condition with all three fields
                // unset hashes to 0.
                var hashCode = GateID.GetHashCode();
                hashCode = (hashCode * 397) ^ IsSignaled.GetHashCode();
                hashCode = (hashCode * 397) ^ ThicknessLimitType.GetHashCode();
                return hashCode;
            }
        }

        #endregion Operators

        #region Methods

        /// <summary>
        /// All three fields are nullable value types, so the clone shares nothing with the source.
        /// </summary>
        public AlarmConditionSetup Clone()
        {
            return new AlarmConditionSetup
            {
                GateID = GateID,
                IsSignaled = IsSignaled,
                ThicknessLimitType = ThicknessLimitType
            };
        }

        #endregion Methods
    }
}
