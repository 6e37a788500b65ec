/*
 * Describes one configured alarm: its enable switches, the group IDs it watches, a list of
 * conditions joined by an operator, a raise count and two timing values. The class provides value
 * equality and a deep copy. Equals compares scalars directly, compares the group IDs through
 * Comparison.IsContentEqual, and compares the conditions pair by pair through SequenceEqual, which
 * calls AlarmConditionSetup.Equals. Clone rebuilds both lists, so the copy can be edited without
 * touching the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R13.Setup.Enums;

namespace ModelSetupHistory.V1_0R13.Setup
{
    /// <summary>
    /// Contains the list of the configured alarms.
    /// </summary>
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
        #region Equality members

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
            
            // Conditions must match in the same order, so reordering them makes two setups
            // unequal. Delay and HoldTime use exact double.Equals, under which NaN equals NaN.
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
            unchecked
            {
                // unchecked lets the uint cast and the multiplications wrap instead of throwing in
                // a checked build. For example, ID 4000000000 becomes a negative int.
                var hashCode = (int)ID;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsBuzzerEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsDigitalOutputEnabled.GetHashCode();
                // Applying Distinct before XOR makes this term ignore order and repeats. The lists
                // {1,2,2} and {2,1} both give 1^2 = 3, because uint hashes are the values
                // themselves.
                hashCode = (hashCode * 397) ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0);
                // Only the number of conditions enters the hash, not their contents. A null list
                // counts as 0.
                hashCode = (hashCode * 397) ^ (AlarmConditions != null ? AlarmConditions.Count : 0);
                hashCode = (hashCode * 397) ^ (int)Operator;
                hashCode = (hashCode * 397) ^ CountToRaise;
                hashCode = (hashCode * 397) ^ Delay.GetHashCode();
                hashCode = (hashCode * 397) ^ HoldTime.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Both lists must be non-null, since Select is called on each. The conditions are cloned
        /// one by one, and the group IDs are copied into a new list.
        /// </summary>
        public AlarmSetup Clone()
        {
            return new AlarmSetup
            {
                ID = ID,
                AlarmConditions = AlarmConditions.Select(item=>item.Clone()).ToList(),
                CountToRaise = CountToRaise,
                Delay = Delay,
                HoldTime = HoldTime,
                IsBuzzerEnabled = IsBuzzerEnabled,
                IsDigitalOutputEnabled = IsDigitalOutputEnabled,
                IsEnabled = IsEnabled,
                Operator = Operator,
                SelectedGroupIDs = new List<uint>(SelectedGroupIDs.Select(item=>item)),
            };
        }
        #endregion
    }
}
