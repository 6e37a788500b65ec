using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R10.Setup.Enums;

namespace ModelSetupHistory.V1_0R10.Setup
{
    /// <summary>
    /// Container for automated alarms setup. 
    /// Describes the configuration of an alarm.
    /// </summary>
    public class AlarmSetup : IEquatable<AlarmSetup>
    {

        /// <summary>
        /// ID of the alarm setups.
        /// </summary>
        public uint ID;

        /// <summary>
        /// Flag indicating whether this alarm is enabled (by the user) or not.
        /// </summary>
        public bool IsEnabled;

        /// <summary>
        /// Flag indicating whether the buzzer is enabled (by the user) or not for this alarm.
        /// </summary>
        public bool IsBuzzerEnabled;

        /// <summary>
        /// Flag indicating whether alarm signaling on the digital output is enabled (by the user) or not for this alarm.
        /// </summary>
        public bool IsDigitalOutputEnabled;

        /// <summary>
        /// List of groups to which this alarm applies.
        /// </summary>
        public List<uint> SelectedGroupIDs;

        /// <summary>
        /// List of thickness alarm setups.
        /// </summary>
        public List<AlarmConditionSetup> AlarmConditions;

        /// <summary>
        /// Alarm conditions behavior.
        /// </summary>
        public BooleanOperator Operator;

        /// <summary>
        /// Number of measurement which must exceed the alarm limits before the alarm is actually raised.
        /// </summary>
        public int CountToRaise;

        /// <summary>
        /// Delay in seconds to turn alarm off after no measurement exceeding limits.
        /// Can have any value greater or equal to 0.
        /// </summary>
        public double Delay;

        /// <summary>
        /// Minimum time in seconds an alarm is active.
        /// Can have any value greater or equal to 0.
        /// </summary>
        public double HoldTime;

        /// <summary>
        /// Tests whether the given setup matches this one.
        /// </summary>
        public bool Equals(AlarmSetup other)
        {
            // A null argument never matches.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // SelectedGroupIDs go through Comparison.IsContentEqual, while AlarmConditions must
            // match element by element in the same order. SequenceEqual throws
            // ArgumentNullException if either condition list is null. Delay and HoldTime use
            // double.Equals, which compares exactly and treats NaN as equal to NaN.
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

        /// <summary>
        /// Tests whether the given setup matches this one.
        /// </summary>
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

            // The runtime types must be identical, so a derived type never matches here.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((AlarmSetup)obj);
        }

        /// <summary>
        /// Computes the hash code for this setup.
		/// </summary>
		/// <remarks>
        /// You can use this function for inserting setups in a collection such as a hash table.
		/// </remarks>
        public override int GetHashCode()
        {
            unchecked
            {
                // The uint ID is reinterpreted as int, so IDs above int.MaxValue hash as negative
                // numbers.
                var hashCode = (int) ID;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsBuzzerEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsDigitalOutputEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ (int) id) : 0);
                hashCode = (hashCode * 397) ^ (AlarmConditions != null ? AlarmConditions.Aggregate(0, (h, c) => (h * 397) ^ (c != null ? c.GetHashCode() : 0)) : 0);
                // The enum contributes its underlying integer value.
                hashCode = (hashCode * 397) ^ (int) Operator;
                hashCode = (hashCode * 397) ^ CountToRaise;
                hashCode = (hashCode * 397) ^ Delay.GetHashCode();
                hashCode = (hashCode * 397) ^ HoldTime.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Performs a deep copy of this setup.
        /// </summary>
        public AlarmSetup Clone()
        {
            // Both lists are rebuilt and each condition is cloned, so edits to the copy never
            // reach the original. Select throws ArgumentNullException if either list is null.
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
