/*
 * Holds an alarm's settings as plain fields. AlarmSetup carries on/off flags, the target group
 * IDs, timing values and a list of AlarmConditionSetup items joined by a boolean operator. Both
 * classes compare by value, build their hash only from fields their Equals reads, and Clone into
 * new objects. AlarmSetup clones each of its conditions, so edits to a copy do not reach the
 * original.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R6.Setup.Enums;

namespace ModelSetupHistory.V1_0R6.Setup
{
    /// <summary>
    /// One condition of an alarm. All three fields are nullable, so an unset value is its own state
    /// and matches only another unset value.
    /// </summary>
    public class AlarmConditionSetup : IEquatable<AlarmConditionSetup>
    {
        #region Members

        public uint? GateID; //the gate on which to check its signal
        public bool? IsSignaled; //gate's signal of interest.  False = UnSignaled; True = Signaled
        public ThicknessLimitType? ThicknessLimitType;

        #endregion Members

        #region Operators

        /// <summary>
        /// The lifted == on nullable fields treats two nulls as equal and a null against a value as
        /// unequal.
        /// </summary>
        public bool Equals(AlarmConditionSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            return GateID == other.GateID && IsSignaled == other.IsSignaled && ThicknessLimitType == other.ThicknessLimitType;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // The exact type check keeps an instance of a derived type from comparing equal to a
            // base instance, even when the fields match.
            if (obj.GetType() != this.GetType()) { return false; }
            return Equals((AlarmConditionSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null nullable hashes to 0. For example, GateID 1, IsSignaled true and no limit
                // type give 1, then 397 ^ 1 = 396, then 396 * 397 ^ 0 = 157212.
                var hashCode = GateID.GetHashCode();
                hashCode = (hashCode * 397) ^ IsSignaled.GetHashCode();
                hashCode = (hashCode * 397) ^ ThicknessLimitType.GetHashCode();
                return hashCode;
            }
        }

        #endregion Operators

        #region Methods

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

    public class AlarmSetup : IEquatable<AlarmSetup>
    {
        #region Members

        public uint ID;
        public bool IsEnabled;
        public bool IsBuzzerEnabled;
        public bool IsDigitalOutputEnabled;
        public List<uint> SelectedGroupIDs;
        public List<AlarmConditionSetup> AlarmConditions;
        public BooleanOperator Operator;
        public Int32 CountToRaise;
        public double Delay;
        public double HoldTime;

        #endregion Members

        #region Operators

        public bool Equals(AlarmSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Conditions must match in the same order through their own Equals, and the group IDs
            // go through Comparison.IsContentEqual. Delay and HoldTime are compared exactly, not
            // with the DoublePrecision tolerance used in other sections.
            return ID == other.ID && IsEnabled == other.IsEnabled && IsBuzzerEnabled == other.IsBuzzerEnabled &&
                   IsDigitalOutputEnabled == other.IsDigitalOutputEnabled &&
                   Comparison.IsContentEqual(SelectedGroupIDs, other.SelectedGroupIDs) &&
                   AlarmConditions.SequenceEqual(other.AlarmConditions) && Operator == other.Operator &&
                   CountToRaise == other.CountToRaise && Delay.Equals(other.Delay) && HoldTime.Equals(other.HoldTime);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            if (obj.GetType() != GetType()) { return false; }
            return Equals((AlarmSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (int)ID;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsBuzzerEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsDigitalOutputEnabled.GetHashCode();
                // Group IDs are combined with XOR over distinct values, so neither their order nor
                // repeated IDs changes the hash. Conditions add only their count, which two equal
                // lists always share.
                hashCode = (hashCode * 397) ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0);
                hashCode = (hashCode * 397) ^ (AlarmConditions != null ? AlarmConditions.Count : 0);
                hashCode = (hashCode * 397) ^ (int)Operator;
                hashCode = (hashCode * 397) ^ CountToRaise;
                hashCode = (hashCode * 397) ^ Delay.GetHashCode();
                hashCode = (hashCode * 397) ^ HoldTime.GetHashCode();
                return hashCode;
            }
        }

        #endregion Operators

        #region Methods

        /// <summary>
        /// Conditions are cloned one by one and the group IDs are copied into a new list, so the
        /// copy shares no list with the original.
        /// </summary>
        public AlarmSetup Clone()
        {
            return new AlarmSetup
            {
                ID = ID,
                AlarmConditions = AlarmConditions.Select(item => item.Clone()).ToList(),
                CountToRaise = CountToRaise,
                Delay = Delay,
                HoldTime = HoldTime,
                IsBuzzerEnabled = IsBuzzerEnabled,
                IsDigitalOutputEnabled = IsDigitalOutputEnabled,
                IsEnabled = IsEnabled,
                Operator = Operator,
                SelectedGroupIDs = new List<uint>(SelectedGroupIDs.Select(item => item))
            };
        }

        #endregion Methods
    }
}
