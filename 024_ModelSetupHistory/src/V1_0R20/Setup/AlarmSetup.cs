/*
 * Holds one alarm's settings as public fields and supports copying and comparing them. Clone
 * builds a copy whose condition list and group-ID list are new lists, with each condition copied
 * through its own Clone. Equals compares every field, and GetHashCode folds the same fields with
 * the multiply-by-397-and-XOR pattern.
 */
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R20.Setup.Enums;
using System;
using System.Linq;

namespace ModelSetupHistory.V1_0R20.Setup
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
        public Int32 CountToRaise;
        public double Delay;
        public double HoldTime;
        /// <summary>
        /// Requires AlarmConditions and SelectedGroupIDs to be non-null, since both are read
        /// without a check. Group IDs are uint values, so the copied list holds independent data.
        /// </summary>
        public AlarmSetup Clone()
        {
            return new AlarmSetup()
            {
                ID = this.ID,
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

            // Group IDs go through Comparison.IsContentEqual while conditions use SequenceEqual,
            // so the conditions must match in the same order. Delay and HoldTime compare exactly,
            // with no tolerance.
            return ID == other.ID && IsEnabled == other.IsEnabled && IsBuzzerEnabled == other.IsBuzzerEnabled &&
                   IsDigitalOutputEnabled == other.IsDigitalOutputEnabled &&
                   Comparison.IsContentEqual(SelectedGroupIDs, other.SelectedGroupIDs) && AlarmConditions.SequenceEqual(other.AlarmConditions) && Operator == other.Operator &&
                   CountToRaise == other.CountToRaise && Delay.Equals(other.Delay) &&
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

            // Requires the exact runtime type, so an object of any other type, including a
            // subclass, returns false.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((AlarmSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int) ID;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsBuzzerEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsDigitalOutputEnabled.GetHashCode();
                // XOR over the distinct IDs ignores order and repeats: the lists {1, 2, 2} and {2,
                // 1} both give 1 ^ 2 = 3.
                hashCode = (hashCode * 397) ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0);
                // Only the number of conditions enters the hash, not their contents, so condition
                // lists of equal length add the same value.
                hashCode = (hashCode * 397) ^ (AlarmConditions != null ? AlarmConditions.Count : 0);
                hashCode = (hashCode * 397) ^ (int) Operator;
                hashCode = (hashCode * 397) ^ CountToRaise;
                hashCode = (hashCode * 397) ^ Delay.GetHashCode();
                hashCode = (hashCode * 397) ^ HoldTime.GetHashCode();
                return hashCode;
            }
        }
    }
}
