/*
 * Holds one alarm's configuration: enable flags, the group IDs it watches, a list of conditions
 * joined by a boolean operator, and count, delay and hold-time values. The typed Equals compares
 * every field. The object overload only filters out null, reference identity and a different
 * runtime type. GetHashCode mixes fields with multiply-by-397 and XOR. Clone returns a new
 * instance with new lists and cloned conditions, so changing the copy's lists does not change the
 * original's.
 */
namespace ModelSetupHistory.V1_0R26.Setup
{
    using System;
    using BaseUtil.Net.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using ModelSetupHistory.V1_0R26.Setup.Enums;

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

            // AlarmConditions go through SequenceEqual, so conditions must match one for one in
            // the same order, each compared by AlarmConditionSetup.Equals. SequenceEqual throws on
            // a null list, so both condition lists must be set. The doubles use Equals, so they
            // must match exactly, and NaN equals NaN.
            return this.ID == other.ID && this.IsEnabled == other.IsEnabled &&
                   this.IsBuzzerEnabled == other.IsBuzzerEnabled &&
                   this.IsDigitalOutputEnabled == other.IsDigitalOutputEnabled &&
                   this.SelectedGroupIDs.IsContentEqual(other.SelectedGroupIDs) &&
                   this.AlarmConditions.SequenceEqual(other.AlarmConditions) &&
                   this.Operator == other.Operator && this.CountToRaise == other.CountToRaise &&
                   this.Delay.Equals(other.Delay) && this.HoldTime.Equals(other.HoldTime);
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

            // The exact type check means a subclass instance never equals a base instance through
            // this overload.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((AlarmSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int)this.ID;
                hashCode = (hashCode * 397) ^ this.IsEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ this.IsBuzzerEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ this.IsDigitalOutputEnabled.GetHashCode();
                // Group IDs are folded by XOR after Distinct, so their order and duplicates do not
                // change this term: [1, 2, 2] and [2, 1] both give 1 ^ 2 = 3.
                hashCode = (hashCode * 397) ^ (this.SelectedGroupIDs != null ? this.SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0);
                // Only the condition count enters the hash, not the conditions' contents.
                hashCode = (hashCode * 397) ^ (this.AlarmConditions != null ? this.AlarmConditions.Count : 0);
                hashCode = (hashCode * 397) ^ (int)this.Operator;
                hashCode = (hashCode * 397) ^ this.CountToRaise;
                hashCode = (hashCode * 397) ^ this.Delay.GetHashCode();
                hashCode = (hashCode * 397) ^ this.HoldTime.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Both lists must be non-null, since Select is called on them directly.
        /// </summary>
        public AlarmSetup Clone()
        {
            return new AlarmSetup
            {             
                ID = this.ID,
                AlarmConditions = this.AlarmConditions.Select(item => item.Clone()).ToList(),
                CountToRaise = this.CountToRaise,
                Delay = this.Delay,
                HoldTime = this.HoldTime,
                IsBuzzerEnabled = this.IsBuzzerEnabled,
                IsDigitalOutputEnabled = this.IsDigitalOutputEnabled,
                IsEnabled = this.IsEnabled,
                Operator = this.Operator,
                SelectedGroupIDs = new List<uint>(this.SelectedGroupIDs.Select(item => item))
            };
        }
    }
}
