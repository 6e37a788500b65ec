/*
 * Describes one alarm: switches for the alarm, its buzzer and its digital output, the group IDs it
 * watches, a list of conditions joined by a boolean operator, and counting and timing values.
 * Equals compares every field. Clone makes a deep copy. GetHashCode is built so that setups Equals
 * accepts get the same hash. ModelSetup keeps these in its alarm list, which it compares in order
 * and clones element by element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R12.Setup.Enums;

namespace ModelSetupHistory.V1_0R12.Setup
{
    public class AlarmSetup : IEquatable<AlarmSetup>
    {
        public uint ID;
        public bool IsEnabled;
        public bool IsBuzzerEnabled;
        public bool IsDigitalOutputEnabled;

        public List<uint> SelectedGroupIDs;

        public List<AlarmConditionSetup> AlarmConditions;

        public BooleanOperator Operator;

        public int CountToRaise;
        public double Delay;
        public double HoldTime;

        public bool Equals(AlarmSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // AlarmConditions is compared in order by SequenceEqual, which calls each condition's
            // Equals, so both lists must be non-null. Delay and HoldTime use double.Equals, which
            // needs exact values and, unlike ==, treats NaN as equal to NaN.
            return ID == other.ID &&
                   IsEnabled == other.IsEnabled &&
                   IsBuzzerEnabled == other.IsBuzzerEnabled &&
                   IsDigitalOutputEnabled == other.IsDigitalOutputEnabled &&
                   Comparison.IsContentEqual(SelectedGroupIDs, other.SelectedGroupIDs) &&
                   AlarmConditions.SequenceEqual(other.AlarmConditions) &&
                   Operator == other.Operator &&
                   CountToRaise == other.CountToRaise &&
                   Delay.Equals(other.Delay) &&
                   HoldTime.Equals(other.HoldTime);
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

            return obj.GetType() == GetType() && Equals((AlarmSetup) obj);
        }

        public override int GetHashCode()
        {
            // ReSharper disable BaseObjectGetHashCodeCallInGetHashCode
            int hashCode = (int) ID;
            hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
            hashCode = (hashCode * 397) ^ IsBuzzerEnabled.GetHashCode();
            hashCode = (hashCode * 397) ^ IsDigitalOutputEnabled.GetHashCode();
            // The IDs are reduced with Distinct and XOR, so the order and repeats of the IDs do
            // not change the result. For example, [3, 5, 5] and [5, 3] both give 3 ^ 5 = 6.
            hashCode = (hashCode * 397) ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0);
            // Only the number of conditions enters the hash. Conditions that are equal in order
            // always have the same count, so the hash stays consistent with Equals.
            hashCode = (hashCode * 397) ^ (AlarmConditions != null ? AlarmConditions.Count : 0);
            hashCode = (hashCode * 397) ^ (int) Operator;
            hashCode = (hashCode * 397) ^ CountToRaise;
            hashCode = (hashCode * 397) ^ Delay.GetHashCode();
            hashCode = (hashCode * 397) ^ HoldTime.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Each condition is cloned, and the group IDs go into a new list. Both lists must be
        /// non-null because the Select calls dereference them.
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
                SelectedGroupIDs = new List<uint>(SelectedGroupIDs.Select(item => item)),
            };
        }
    }
}
