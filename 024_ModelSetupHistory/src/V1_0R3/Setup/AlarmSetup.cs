/*
 * Describes one alarm: its ID, three enable switches, the group IDs it watches, a list of
 * conditions joined by an operator, a count to raise, a delay and a hold time. Equals compares
 * every field, passing SelectedGroupIDs to Comparison.IsContentEqual and comparing AlarmConditions
 * in order, item by item, with AlarmConditionSetup.Equals. GetHashCode uses only the parts of the
 * lists that cannot differ between equal alarms, and Clone deep-copies both lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;

namespace ModelSetupHistory.V1_0R3.Setup
{
    public class AlarmSetup : IEquatable<AlarmSetup>
    {
        public uint ID;

        public bool IsEnabled;

        public bool IsBuzzerEnabled;

        public bool IsDigitalOutputEnabled;

        public List<uint> SelectedGroupIDs;

        public List<AlarmConditionSetup> AlarmConditions;

        public ModelSetupHistory.V1_0R3.Setup.Enums.BooleanOperator Operator;

        public int CountToRaise;

        public double Delay;

        public double HoldTime;

        public bool Equals(AlarmSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // AlarmConditions must be non-null on both sides, because SequenceEqual throws on a
            // null list. The doubles are compared exactly with double.Equals.
            return ReferenceEquals(this, other) || 
                ID == other.ID &&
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

        public override bool Equals(object obj)
        {
            if (obj is null)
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

            return Equals((AlarmSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int)ID;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsBuzzerEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsDigitalOutputEnabled.GetHashCode();
                // The group IDs are de-duplicated and XOR-folded, so the result ignores order and
                // repeats. For example, {1,2,2} and {2,1} both give 1 ^ 2 = 3, because uint hashes
                // to its own value.
                hashCode = (hashCode * 397) ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0);
                // Only the number of conditions enters the hash, so alarms whose conditions are
                // equal always hash alike. A null list counts as 0.
                hashCode = (hashCode * 397) ^ (AlarmConditions != null ? AlarmConditions.Count : 0);
                hashCode = (hashCode * 397) ^ (int)Operator;
                hashCode = (hashCode * 397) ^ CountToRaise;
                hashCode = (hashCode * 397) ^ Delay.GetHashCode();
                hashCode = (hashCode * 397) ^ HoldTime.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Both lists are rebuilt as new lists and each condition is cloned, so the copy can be
        /// edited without touching this alarm. SelectedGroupIDs and AlarmConditions must not be
        /// null here.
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
    }
}
