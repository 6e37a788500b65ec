using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R15.Setup.Enums;

namespace ModelSetupHistory.V1_0R15.Setup
{
    /// <summary>
    /// Alarm definition: which groups it watches, which conditions trigger it, how the conditions
    /// combine, and the counting and timing rules applied before and after it fires.
    /// </summary>
    public class AlarmSetup : IEquatable<AlarmSetup>
    {
        /// <summary>
        /// Unique identifier of the alarm
        /// </summary>
        public uint ID;

        /// <summary>
        /// State of the alarm (enabled or disabled)
        /// </summary>
        public bool IsEnabled;

        /// <summary>
        /// State of the buzzer on the alarm indication (enabled or disabled)
        /// </summary>
        public bool IsBuzzerEnabled;

        /// <summary>
        /// State that enables the digital output (DO) event on the alarm indication (enabled or disabled)
        /// </summary>
        public bool IsDigitalOutputEnabled;

        /// <summary>
        /// Group selection condition affecting the indication. Note: By default a new alarm will have at least one element available to be indicated on this list.
        /// </summary>
        public List<uint> SelectedGroupIDs;

        /// <summary>
        /// Conditions that need to be supported to cause the alarm indication.
        /// Note: By default a new alarm will have at least one element available on this list.
        /// </summary>
        public List<AlarmConditionSetup> AlarmConditions;

        /// <summary>
        /// Boolean operator (AND or OR) to be used to evaluate the different alarm conditions.
        /// </summary>
        public BooleanOperator Operator;

        /// <summary>
        /// Total times that the configured condition for indication of the alarm should remain true during the "Hold Time"
        /// period before considering as an effective alarm indication.
        /// Note: By default this field is set to 0, which refers to the same as uncheck the option.
        /// </summary>
        public int CountToRaise;

        /// <summary>
        /// Time in seconds to verify if the condition for indicating the alarm remains true during the actual inspection.
        /// Note: By default this value is set to 0.
        /// </summary>
        public double Delay;

        /// <summary>
        /// Time in seconds to keep an active indication event (DO) through hardware, and stay visually highlighted on layout until the instrument receives the command. RecordStop
        /// Note: By default this field is set to 0, which means the layout indication won't be highlighted and the DO event will be permanent until disabled.
        /// </summary>
        public double HoldTime;

        #region IEquatable

        /// <summary>
        /// Determines whether the specified <see cref="AlarmSetup" /> is equal to the current <see cref="AlarmSetup" />.
        /// </summary>
        /// <param name="other">The other alarm to check for equality.</param>
        /// <returns><c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.</returns>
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

            // Group IDs are compared with Comparison.IsContentEqual. Conditions are compared in
            // order with SequenceEqual, so the same conditions in a different order make two
            // alarms unequal. SequenceEqual throws if either AlarmConditions list is null. Delay
            // and HoldTime are compared exactly, not within ModelSetup.DoublePrecision.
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

        /// <summary>
        /// Returns a hash code for this object
        /// </summary>
        /// <returns>The hash code for the current object</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // The uint ID is cast to int bit for bit, so IDs above int.MaxValue hash as
                // negative numbers. Inside unchecked, this cast and the multiplications wrap
                // without throwing.
                var hashCode = (int)ID;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsBuzzerEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsDigitalOutputEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0);
                hashCode = (hashCode * 397) ^ (AlarmConditions != null ? AlarmConditions.Aggregate(0, (h, item) => (h * 397) ^ (item != null ? item.GetHashCode() : 0)) : 0);
                hashCode = (hashCode * 397) ^ (int)Operator;
                hashCode = (hashCode * 397) ^ CountToRaise.GetHashCode();
                hashCode = (hashCode * 397) ^ Delay.GetHashCode();
                hashCode = (hashCode * 397) ^ HoldTime.GetHashCode();
                return hashCode;
            }
        }

        #endregion

        /// <summary>
        /// Creates a deep copy of this instance.
        /// </summary>
        /// <returns>Deep copy of this instance</returns>
        public AlarmSetup Clone()
        {
            // Conditions are cloned one by one, so edits to the copy do not reach this alarm. Both
            // AlarmConditions and SelectedGroupIDs must be non-null, or Select throws.
            return new AlarmSetup
            {
                ID = ID,
                AlarmConditions = new List<AlarmConditionSetup>(AlarmConditions.Select(item => item.Clone())),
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
