using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R1.Setup.Enums;
using Comparison = BaseUtil.Net.Collections.Comparison;

namespace ModelSetupHistory.V1_0R1.Setup
{
    /// <summary>
    /// The setup of a particular alarm.
    /// </summary>
    public class AlarmSetup: IEquatable<AlarmSetup>
    {
        /// <summary>
        /// alarm unique identifier [0..255] 
        /// </summary>
        public uint ID;
        /// <summary>
        /// true if this can be triggered otherwise false
        /// </summary>
        public bool IsEnabled;
        /// <summary>
        /// true if buzzer will turn on when alarm triggered
        /// </summary>
        public bool IsBuzzerEnabled;
        /// <summary>
        /// true to activate Digital outputs when this alarm triggered, otherwise false 
        /// </summary>
        public bool IsDigitalOutputEnabled;
        /// <summary>
        /// List of selected groups [0..3] 
        /// </summary>
        public List<uint> SelectedGroupIDs;
        /// <summary>
        /// List of all conditions that have to verify for triggering the alarm
        /// </summary>
        public List<AlarmConditionSetup> AlarmConditions;
        public BooleanOperator Operator;
        /// <summary>
        /// how many times the aonditions must be verified before raising the alarm
        /// </summary>
        public int CountToRaise;
        /// <summary>
        /// delay before alarm triggered [0..1] in sec.
        /// </summary>
        public double Delay;
        /// <summary>
        /// delay time for alarm signal hold
        /// </summary>
        public double HoldTime;
        #region Implementation of IEquatable<AlarmSetup>

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(AlarmSetup other)
        {
            // A null argument is never equal, even though this instance's own lists may be null.
            if (other == null)
            {
                return false;
            }

            // Same reference: skips the list comparisons below.
            if (this == other)
            {
                return true;
            }

            // Both AlarmConditions lists must be non-null, since SequenceEqual throws
            // ArgumentNullException on a null list. The conditions must also be in the same order,
            // and each is compared through AlarmConditionSetup's own Equals. Group IDs go through
            // Comparison.IsContentEqual instead. Delay and HoldTime are compared exactly, with no
            // tolerance.
            return
                ID == other.ID &&
                IsEnabled == other.IsEnabled &&
                IsBuzzerEnabled == other.IsBuzzerEnabled &&
                IsDigitalOutputEnabled == other.IsDigitalOutputEnabled &&
                Comparison.IsContentEqual(SelectedGroupIDs, other.SelectedGroupIDs) &&
                AlarmConditions.SequenceEqual(other.AlarmConditions) &&
                Operator == other.Operator &&
                CountToRaise == other.CountToRaise &&
                Delay.Equals(other.Delay)&&
                HoldTime.Equals(other.HoldTime);
        }

        #endregion

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }

            // Exact type match, so an instance of a derived type is never equal to a base instance
            // even when the fields agree.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((AlarmSetup)obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Unchecked lets the repeated multiply by 397 wrap around on overflow instead of
            // throwing.
            unchecked
            {
                // Example: ID 2 and IsEnabled true (hash 1) give 2*397 ^ 1 = 795 before the next
                // term.
                var hashCode = (int)ID;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsBuzzerEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsDigitalOutputEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0);
                hashCode = (hashCode * 397) ^ (AlarmConditions != null ? AlarmConditions.Aggregate(0, (h, c) => (h * 397) ^ (c != null ? c.GetHashCode() : 0)) : 0);
                hashCode = (hashCode * 397) ^ (int)Operator;
                hashCode = (hashCode * 397) ^ CountToRaise;
                hashCode = (hashCode * 397) ^ Delay.GetHashCode();
                hashCode = (hashCode * 397) ^ HoldTime.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public AlarmSetup Clone()
        {
            // Each condition is cloned, and the group IDs are copied into a new list of values.
            // Both source lists must be non-null, or Select throws ArgumentNullException.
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
