/*
 * Holds one alarm definition: switches for the alarm, its buzzer and its digital output, the group
 * IDs it watches, a list of conditions joined by a boolean operator, and a raise count, delay and
 * hold time. Equals compares every field, GetHashCode folds in all fields but reduces the
 * condition list to its count, and Clone copies both lists so edits to the copy's lists leave the
 * original untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R27.Setup.Enums;

namespace ModelSetupHistory.V1_0R27.Setup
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

            // Conditions must match one by one in the same order, each through
            // AlarmConditionSetup.Equals; Delay and HoldTime are compared exactly, with no
            // tolerance.
            return ID == other.ID
                && IsEnabled == other.IsEnabled
                && IsBuzzerEnabled == other.IsBuzzerEnabled
                && IsDigitalOutputEnabled == other.IsDigitalOutputEnabled
                && Comparison.IsContentEqual(SelectedGroupIDs, other.SelectedGroupIDs)
                && AlarmConditions.SequenceEqual(other.AlarmConditions)
                && Operator == other.Operator
                && CountToRaise == other.CountToRaise
                && Delay.Equals(other.Delay)
                && HoldTime.Equals(other.HoldTime);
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
            unchecked
            {
                // Under unchecked, an ID above int.MaxValue wraps to a negative int instead of
                // throwing.
                var hashCode = (int)ID;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsBuzzerEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsDigitalOutputEnabled.GetHashCode();
                // The distinct IDs are XORed together, so order and repeats do not change the
                // hash: {3, 5, 3} and {5, 3} both give 3 ^ 5 = 6.
                hashCode = (hashCode * 397) ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0);
                // Only the number of conditions is hashed, so lists with different conditions but
                // the same count hash alike and Equals then tells them apart.
                hashCode = (hashCode * 397) ^ (AlarmConditions != null ? AlarmConditions.Count : 0);
                hashCode = (hashCode * 397) ^ (int)Operator;
                hashCode = (hashCode * 397) ^ CountToRaise;
                hashCode = (hashCode * 397) ^ Delay.GetHashCode();
                hashCode = (hashCode * 397) ^ HoldTime.GetHashCode();
                return hashCode;
            }
        }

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
