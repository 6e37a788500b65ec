using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R2.Setup.Enums;

namespace ModelSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Setup of one alarm.
    /// </summary>
    public class AlarmSetup : IEquatable<AlarmSetup>
    {
        /// <summary>
        /// Identifier of alarm setups.
        /// </summary>
        public uint ID;

        /// <summary>
        /// True, when alarm is enabled, false otherwise.
        /// </summary>
        public bool IsEnabled;

        /// <summary>
        /// True, if buzzer is enabled for this alarm.
        /// </summary>
        public bool IsBuzzerEnabled;

        /// <summary>
        /// True, if physical digital output is enabled to execute for this alarm.
        /// </summary>
        public bool IsDigitalOutputEnabled;

        /// <summary>
        /// List of groups which are monitored.
        /// </summary>
        public List<uint> SelectedGroupIDs;

        /// <summary>
        /// List of conditions of this alarm.
        /// </summary>
        public List<AlarmConditionSetup> AlarmConditions;

        /// <summary>
        /// Tells whether conditions must be evaluated together by an AND or an OR operator.
        /// </summary>
        public BooleanOperator Operator;

        /// <summary>
        /// Tells how many consecutive measurements must meet the limits before activating the alarm.
        /// </summary>
        public int CountToRaise;

        /// <summary>
        /// Delay in seconds to enable an alarm.
        /// </summary>
        public double Delay;

        /// <summary>
        /// Time in seconds to hold activated alarm, hiding the values below the thresholds.
        /// </summary>
        public double HoldTime;

        /// <summary>
        /// Indicates whether this instance is equal to a specified object.
        /// </summary>
        public bool Equals(AlarmSetup other)
        {
            // A null argument is never equal.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The conditions are compared in order with SequenceEqual, so a reordered condition
            // list counts as a different alarm. Both condition lists must be non-null, or
            // SequenceEqual throws. Delay and HoldTime are compared exactly, not within
            // ModelSetup.DoublePrecision.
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
        /// Checks equality with a specified object.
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

            // Only an exact type match can be equal, so a derived alarm never equals a base one.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((AlarmSetup)obj);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        public override int GetHashCode() =>
            ((((((((((int)ID * 397) ^ IsEnabled.GetHashCode()) * 397 ^ IsBuzzerEnabled.GetHashCode()) * 397 ^ IsDigitalOutputEnabled.GetHashCode()) * 397 ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (hash, id) => hash ^ id.GetHashCode()) : 0)) * 397 ^ (AlarmConditions != null ? AlarmConditions.Count : 0)) * 397 ^ (int)Operator) * 397 ^ CountToRaise) * 397 ^ Delay.GetHashCode()) * 397 ^ HoldTime.GetHashCode();

        /// <summary>
        /// Creates a copy of alarm setup.
        /// </summary>
        public AlarmSetup Clone() =>
            new AlarmSetup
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
