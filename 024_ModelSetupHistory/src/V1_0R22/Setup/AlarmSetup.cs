/*
 * Describes one alarm: its enable flags, the group IDs it watches, a list of conditions joined by
 * an operator, a raise count, and two timing values. It provides value equality, a hash and a deep
 * copy. Equality compares the conditions in order through their own Equals. The copy clones each
 * condition and the ID list, so later edits to the copy never reach the original.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R22.Setup.Enums;

namespace ModelSetupHistory.V1_0R22.Setup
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

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both AlarmConditions lists must be non-null, since SequenceEqual throws on null. The
            // comparison is in order, so the same conditions listed in a different order are
            // unequal. Delay and HoldTime use double.Equals, under which NaN equals NaN.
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

            return Equals((AlarmSetup)obj);
        }

        public override int GetHashCode()
        {
            // Distinct followed by XOR reduces the group IDs, so their order and any repeats do
            // not change the hash. Conditions add only their count: two lists of 3 conditions add
            // the same term whatever they hold.
            return ((((((((((int)ID * 397) ^ IsEnabled.GetHashCode()) * 397 ^ IsBuzzerEnabled.GetHashCode()) * 397 ^ IsDigitalOutputEnabled.GetHashCode()) * 397 ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0)) * 397 ^ (AlarmConditions != null ? AlarmConditions.Count : 0)) * 397 ^ (int)Operator) * 397 ^ CountToRaise) * 397 ^ Delay.GetHashCode()) * 397 ^ HoldTime.GetHashCode();
        }

        public AlarmSetup Clone()
        {
            // Both lists must be non-null here, because Select throws on null. The ID list is
            // copied into a new List, and each condition is cloned one by one.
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
