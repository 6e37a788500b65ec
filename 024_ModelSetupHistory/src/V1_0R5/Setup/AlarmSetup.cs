/*
 * Describes one alarm: its switches, the groups it watches, its list of conditions joined by a
 * boolean operator, and its count, delay and hold-time settings. The typed Equals compares every
 * field, GetHashCode folds them with the multiply-by-397-and-XOR pattern, and Clone builds an
 * independent copy with new lists and cloned conditions. Equals(object) first demands the exact
 * same runtime type.
 */
namespace ModelSetupHistory.V1_0R5.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Enums;

    using BaseUtil.Net.Collections;

    public class AlarmSetup : IEquatable<AlarmSetup>
    {
        public uint ID;
        public bool IsEnabled;
        public bool IsBuzzerEnabled;
        public bool IsDigitalOutputEnabled;
        public List<uint> SelectedGroupIDs;
        public List<AlarmConditionSetup> AlarmConditions;
        public BooleanOperator Operator;
        public Int32 CountToRaise;
        public Double Delay;
        public Double HoldTime;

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

            // SelectedGroupIDs is compared through Comparison.IsContentEqual, while
            // AlarmConditions must match element by element in the same order, and a null
            // AlarmConditions on this instance makes SequenceEqual throw. Delay and HoldTime use
            // Double.Equals, which is exact and treats NaN as equal to NaN.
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
                var hashCode = ((int)ID * 397)
                               ^ IsEnabled.GetHashCode();

                hashCode = (hashCode * 397)
                           ^ IsBuzzerEnabled.GetHashCode();

                hashCode = (hashCode * 397)
                           ^ IsDigitalOutputEnabled.GetHashCode();

                // The group IDs are reduced to distinct values and XOR-folded, so order and
                // repeats do not change the hash: [1, 2, 2] and [2, 1] both give 1 ^ 2 = 3. A null
                // list contributes 0.
                hashCode = (hashCode * 397)
                           ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0);

                // Only the number of conditions enters the hash, and any two lists that
                // SequenceEqual accepts have the same count.
                hashCode = (hashCode * 397)
                           ^ (AlarmConditions != null ? AlarmConditions.Count : 0);

                hashCode = (hashCode * 397)
                           ^ (int)Operator;

                hashCode = (hashCode * 397)
                           ^ CountToRaise;

                hashCode = (hashCode * 397)
                           ^ Delay.GetHashCode();

                hashCode = (hashCode * 397)
                           ^ HoldTime.GetHashCode();

                return hashCode;
            }
        }

        /// <summary>
        /// Clone requires both AlarmConditions and SelectedGroupIDs to be non-null, since it calls
        /// Select on each; every condition is cloned and the IDs are copied into a new list.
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
