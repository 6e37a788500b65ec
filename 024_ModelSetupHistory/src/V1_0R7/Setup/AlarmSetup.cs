/*
 * Configures one alarm: an id, enable flags for the alarm, buzzer and digital output, selected
 * group ids, a list of conditions joined by a boolean operator, a count to raise, a delay and a
 * hold time. Equality compares group ids through BaseUtil's Comparison.IsContentEqual and
 * conditions as an ordered sequence, using AlarmConditionSetup equality. Clone builds new lists
 * for both collections and clones each condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R7.Setup.Enums;

namespace ModelSetupHistory.V1_0R7.Setup
{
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
            // SequenceEqual is called on AlarmConditions, so both condition lists must be
            // non-null. Delay and HoldTime use double.Equals, which is exact, so very close but
            // different values are unequal.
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
                // Duplicates are removed before XOR-ing, so the order of ids and repeated ids do
                // not change the hash. For example, [1, 2] and [2, 1, 2] both give 1^2 = 3, and a
                // null list gives 0.
                hashCode = (hashCode * 397) ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0);
                // Conditions contribute only their count, so lists of equal length with different
                // contents can share a hash.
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
        /// Both AlarmConditions and SelectedGroupIDs are enumerated directly, so they must be
        /// non-null. Each condition is cloned, and the group ids are copied into a new list.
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
