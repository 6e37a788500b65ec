/*
 * Holds one alarm's settings as public fields and gives them value equality, a hash and a copy.
 * Equals checks every field: the selected group IDs through Comparison.IsContentEqual, the
 * conditions element by element in stored order, and Delay and HoldTime exactly. GetHashCode mixes
 * the same fields, but it reduces the group IDs to their distinct values and the conditions to
 * their count. Clone builds new lists, so edits to the copy's lists leave the original's alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R29.Setup.Enums;
using ModelSetupHistory.V1_0R29.Setup.Layout;

namespace ModelSetupHistory.V1_0R29.Setup
{
    public class AlarmSetup : IEquatable<AlarmSetup>
    {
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

            // Both AlarmConditions lists must be non-null here. SequenceEqual also needs the same
            // length and order, so the same conditions in another order do not match.
            return (ID == other.ID &&
                    IsEnabled == other.IsEnabled &&
                    IsBuzzerEnabled == other.IsBuzzerEnabled &&
                    IsDigitalOutputEnabled == other.IsDigitalOutputEnabled &&
                    Comparison.IsContentEqual(SelectedGroupIDs, other.SelectedGroupIDs) &&
                    AlarmConditions.SequenceEqual(other.AlarmConditions) &&
                    Operator == other.Operator &&
                    CountToRaise == other.CountToRaise &&
                    Delay.Equals(other.Delay) &&
                    HoldTime.Equals(other.HoldTime));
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

            // This is an exact type match, so an instance of a class derived from AlarmSetup never
            // equals a plain AlarmSetup.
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
                // The uint ID is cast to int and the products wrap inside unchecked, so large IDs
                // cannot throw.
                var hashCode = (int)ID;
                hashCode = (hashCode*397) ^ IsEnabled.GetHashCode();
                hashCode = (hashCode*397) ^ IsBuzzerEnabled.GetHashCode();
                hashCode = (hashCode*397) ^ IsDigitalOutputEnabled.GetHashCode();
                // XOR over the distinct IDs ignores order and repeats: {3, 5, 5} and {5, 3} both
                // hash to 3 ^ 5 = 6.
                hashCode = (hashCode*397) ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0);
                hashCode = (hashCode*397) ^ (AlarmConditions != null ? AlarmConditions.Count : 0);
                hashCode = (hashCode*397) ^ (int)Operator;
                hashCode = (hashCode*397) ^ CountToRaise;
                hashCode = (hashCode*397) ^ Delay.GetHashCode();
                hashCode = (hashCode*397) ^ HoldTime.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Both lists must be non-null here, and each condition is copied with its own Clone.
        /// </summary>
        public AlarmSetup Clone()
        {
            return new AlarmSetup()
            {
                ID = ID,
                IsEnabled = IsEnabled,
                IsBuzzerEnabled = IsBuzzerEnabled,
                IsDigitalOutputEnabled = IsDigitalOutputEnabled,
                SelectedGroupIDs = new List<uint>(SelectedGroupIDs.Select(item => item)),
                AlarmConditions = AlarmConditions.Select(item => item.Clone()).ToList(),
                Operator = Operator,
                CountToRaise = CountToRaise,
                Delay = Delay,
                HoldTime = HoldTime
            };
        }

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
    }
}
