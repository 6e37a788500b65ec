using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R4.Setup.Enums;

namespace ModelSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Alarm representation.
    /// </summary>
    public class AlarmSetup : IEquatable<AlarmSetup>
    {
        /// <summary>
        /// Alarm identifier.
        /// </summary>
        public uint ID;

        /// <summary>
        /// Activates or deactivates Alarm.
        /// </summary>
        public bool IsEnabled;

        /// <summary>
        /// Determines if the alarm sound is active or inactive.
        /// </summary>
        public bool IsBuzzerEnabled;

        /// <summary>
        /// Determines if the alarm digital output is active or inactive.
        /// </summary>
        public bool IsDigitalOutputEnabled;

        /// <summary>
        /// Indicated the Group IDs when this Alarm has associated gates.
        /// </summary>
        public List<uint> SelectedGroupIDs;

        /// <summary>
        /// List of Gate numbers associated to the alerm.
        /// </summary>
        public List<AlarmConditionSetup> AlarmConditions;

        /// <summary>
        /// Method of connecting multiple alarm conditions.
        /// </summary>
        public BooleanOperator Operator;

        /// <summary>
        /// Count of readings with alarm condition to emit alarm. By default, it is 1.
        /// </summary>
        public int CountToRaise;

        /// <summary>
        /// Specify how much time in seconds can pass with different states in the selected gates, 
        /// but with the same Alarm triggering behavior.
        /// </summary>
        public double Delay;

        /// <summary>
        /// Duration time in seconds of the Alarm on the gate.
        /// </summary>
        public double HoldTime;

        /// <summary>
        /// Determines whether the specified object is equal to the current object, using all serialized parameters.
        /// </summary>
        public bool Equals(AlarmSetup other)
        {
            // A null argument is never equal.
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // SequenceEqual compares the conditions in list order using
            // AlarmConditionSetup.Equals, and it throws if either AlarmConditions list is null.
            // Delay and HoldTime are compared exactly with double.Equals, with no tolerance, and
            // two NaN values count as equal.
            return ID == other.ID
                   && IsEnabled == other.IsEnabled
                   && IsBuzzerEnabled == other.IsBuzzerEnabled
                   && IsDigitalOutputEnabled == other.IsDigitalOutputEnabled
                   && Comparison.IsContentEqual<uint>(SelectedGroupIDs, other.SelectedGroupIDs)
                   && AlarmConditions.SequenceEqual(other.AlarmConditions)
                   && Operator == other.Operator
                   && CountToRaise == other.CountToRaise
                   && Delay.Equals(other.Delay)
                   && HoldTime.Equals(other.HoldTime);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object, using all serialized parameters.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            if (obj.GetType() != GetType()) { return false; }
            // Reached only for the exact runtime type, so a derived instance never equals a base
            // one.
            return Equals((AlarmSetup)obj);
        }

        /// <summary>
        /// Hash Code Calculation, using all serialized parameters.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // Under unchecked, an ID above int.MaxValue wraps to a negative hash. For example,
                // 4294967295 becomes -1.
                var hashCode = (int)ID;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsBuzzerEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsDigitalOutputEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0);
                hashCode = (hashCode * 397) ^ (AlarmConditions != null ? AlarmConditions.Count : 0);
                // Uses the enum's numeric value, so renumbering BooleanOperator changes the hash.
                hashCode = (hashCode * 397) ^ (int)Operator;
                hashCode = (hashCode * 397) ^ CountToRaise;
                hashCode = (hashCode * 397) ^ Delay.GetHashCode();
                hashCode = (hashCode * 397) ^ HoldTime.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Method to get a deep copy of the object.
        /// </summary>
        public AlarmSetup Clone()
        {
            // Both lists must be non-null, because Select throws on null. Each condition is cloned
            // and the group IDs go into a new list, so editing the copy never reaches the
            // original.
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
