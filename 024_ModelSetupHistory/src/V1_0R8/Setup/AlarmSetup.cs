/*
 * Describes one alarm: its ID, which outputs it drives, the group IDs it watches, a list of
 * conditions joined by a boolean operator, and counters and timings. Equals compares every field,
 * GetHashCode folds them together with the 397 multiply-xor pattern, and Clone builds a deep copy
 * so that edits to the copy's lists or conditions leave the original untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Collections;

using ModelSetupHistory.V1_0R8.Setup.Enums;

namespace ModelSetupHistory.V1_0R8.Setup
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

            // AlarmConditions compare element by element and in order through
            // AlarmConditionSetup.Equals, and LINQ SequenceEqual throws ArgumentNullException if
            // either list is null. Delay and HoldTime use exact double equality.
            return
                ID == other.ID &&
                IsEnabled == other.IsEnabled &&
                IsBuzzerEnabled == other.IsBuzzerEnabled &&
                IsDigitalOutputEnabled == other.IsDigitalOutputEnabled &&
                SelectedGroupIDs.IsContentEqual(other.SelectedGroupIDs) &&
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
            unchecked
            {
                int hashCode = (int)ID;

                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsBuzzerEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsDigitalOutputEnabled.GetHashCode();
                // XOR over the distinct IDs gives the same value whatever the order or repetition
                // of the IDs: [1, 2, 2] and [2, 1] both give 1 ^ 2 = 3.
                hashCode = (hashCode * 397) ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0);
                // Conditions add only their count, so condition lists of the same length hash
                // alike here and only Equals tells them apart.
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
            var alarmSetup = new AlarmSetup();

            alarmSetup.ID = ID;
            // Each condition is cloned. Select throws ArgumentNullException if AlarmConditions, or
            // SelectedGroupIDs below, is null.
            alarmSetup.AlarmConditions = AlarmConditions.Select(item => item.Clone()).ToList();
            alarmSetup.CountToRaise = CountToRaise;
            alarmSetup.Delay = Delay;
            alarmSetup.HoldTime = HoldTime;
            alarmSetup.IsBuzzerEnabled = IsBuzzerEnabled;
            alarmSetup.IsDigitalOutputEnabled = IsDigitalOutputEnabled;
            alarmSetup.IsEnabled = IsEnabled;
            alarmSetup.Operator = Operator;
            // This is a new list of the same uint values, so adding or removing IDs on the copy
            // does not change the original.
            alarmSetup.SelectedGroupIDs = new List<uint>(SelectedGroupIDs.Select(item => item));

            return alarmSetup;
        }
    }
}
