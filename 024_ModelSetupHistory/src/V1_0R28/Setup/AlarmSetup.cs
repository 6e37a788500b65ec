/*
 * Holds one alarm's settings, including the group IDs it watches and its list of conditions, with
 * value equality, a hash code and a copy method. Equals compares every field, and Clone builds new
 * lists and clones each condition, so changing the copy's lists or conditions does not reach the
 * source.
 */
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R28.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R28.Setup
{
    public class AlarmSetup: IEquatable<AlarmSetup>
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

            // Group IDs go through Comparison.IsContentEqual, while conditions use SequenceEqual,
            // which needs the same order and calls AlarmConditionSetup.Equals on each pair; Delay
            // and HoldTime use double.Equals, under which two NaN values are equal.
            return ID == other.ID && IsEnabled == other.IsEnabled && IsBuzzerEnabled == other.IsBuzzerEnabled && IsDigitalOutputEnabled == other.IsDigitalOutputEnabled && Comparison.IsContentEqual(SelectedGroupIDs, other.SelectedGroupIDs) && AlarmConditions.SequenceEqual(other.AlarmConditions) && Operator == other.Operator && CountToRaise == other.CountToRaise && Delay.Equals(other.Delay) && HoldTime.Equals(other.HoldTime);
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

            return Equals((AlarmSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Group IDs enter the hash through an XOR of their distinct values, so neither
                // their order nor repeats change it; conditions add only their count, and either
                // list adds 0 when null.
                return (((((((((((((int)ID * 397) ^ IsEnabled.GetHashCode()) * 397) ^ IsBuzzerEnabled.GetHashCode()) * 397) ^ IsDigitalOutputEnabled.GetHashCode()) * 397) ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0)) * 397 ^ (AlarmConditions != null ? AlarmConditions.Count : 0)) * 397 ^ (int) Operator) * 397 ^ CountToRaise) * 397 ^ Delay.GetHashCode()) * 397 ^ HoldTime.GetHashCode();
            }
        }

        /// <summary>
        /// Select is called on both lists directly, so Clone expects both of them to be non-null.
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
