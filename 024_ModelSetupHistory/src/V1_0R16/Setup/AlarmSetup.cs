/*
 * Describes one alarm: its on/off switches, the group IDs it watches, a list of conditions joined
 * by a boolean operator, and count, delay and hold-time values. Equals compares every field, and
 * checks the condition list in order through AlarmConditionSetup.Equals. GetHashCode folds the
 * same fields but takes only the number of conditions. Clone builds a deep copy by cloning each
 * condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R16.Setup.Enums;

namespace ModelSetupHistory.V1_0R16.Setup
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

            // Both lists must be non-null here, since SequenceEqual throws on a null argument;
            // Delay and HoldTime use Double.Equals, an exact match in which NaN equals NaN.
            return ID == other.ID
                && IsEnabled == other.IsEnabled
                && IsBuzzerEnabled == other.IsBuzzerEnabled
                && IsDigitalOutputEnabled == other.IsDigitalOutputEnabled
                && SelectedGroupIDs.IsContentEqual(other.SelectedGroupIDs)
                && AlarmConditions.SequenceEqual(other.AlarmConditions)
                && Operator == other.Operator
                && CountToRaise == other.CountToRaise
                && Delay.Equals(other.Delay)
                && HoldTime.Equals(other.HoldTime);
        }

        public override bool Equals(Object obj)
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
                // The unchecked cast wraps IDs above int.MaxValue, e.g. 4294967295 becomes -1.
                var result = (int)ID;
                result = (result * 397) ^ IsEnabled.GetHashCode();
                result = (result * 397) ^ IsBuzzerEnabled.GetHashCode();
                result = (result * 397) ^ IsDigitalOutputEnabled.GetHashCode();
                // Distinct then XOR makes the group term ignore order and repeats: IDs 1, 2, 2
                // give 0 ^ 1 ^ 2 = 3, the same as IDs 2, 1.
                result = (result * 397) ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0);
                // Only the number of conditions enters the hash, so lists of equal length with
                // different conditions hash alike and Equals tells them apart.
                result = (result * 397) ^ (AlarmConditions != null ? AlarmConditions.Count : 0);
                result = (result * 397) ^ (int)Operator;
                result = (result * 397) ^ CountToRaise;
                result = (result * 397) ^ Delay.GetHashCode();
                
                return (result * 397) ^ HoldTime.GetHashCode();
            }
        }
        
        /// <summary>
        /// Expects AlarmConditions and SelectedGroupIDs to be non-null, as both are enumerated; the
        /// group IDs go into a new List so the clone can change it on its own.
        /// </summary>
        public AlarmSetup Clone()
        {
            return new AlarmSetup()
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
