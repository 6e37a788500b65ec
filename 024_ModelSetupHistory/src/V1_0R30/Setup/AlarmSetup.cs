using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R30.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R30.Setup
{
    /// <summary>
    /// The setup of the alarm
    /// </summary>
    public class AlarmSetup : IEquatable<AlarmSetup>
    {
        /// <summary>
        /// Index of the setup in the list of alarm setup
        /// </summary>
        public uint ID;
        /// <summary>
        /// Value indicating whether the alarm is enabled
        /// </summary>
        public bool IsEnabled;
        /// <summary>
        /// Value indicating whether the alarm digital output is enabled
        /// </summary>
        public bool IsDigitalOutputEnabled;
        /// <summary>
        /// List of the selected group ids that can raise the alarm.
        /// </summary>
        public List<uint> SelectedGroupIDs;
        /// <summary>
        /// List of all the alarm that can raise the alarm.
        /// </summary>
        public List<AlarmConditionType> AlarmConditions;
        /// <summary>
        /// The boolean operator between the alarms.
        /// </summary>
        public BooleanOperator Operator;
        /// <summary>
        /// Number of consecutive time the alarm conditions are respected to raise the alarm
        /// </summary>
        public int CountToRaise;
        /// <summary>
        /// The delay of the alarm
        /// </summary>
        public int Delay;
        /// <summary>
        /// The hold time of the alarm.
        /// </summary>
        public int HoldTime;
        /// <summary>
        /// The digital output associated to the alarm
        /// </summary>
        public AlarmDigitalOutputType DigitalOutput;

        /// <summary>
        /// Equal only when every field matches. AlarmConditions is compared in order with
        /// SequenceEqual, so the same conditions in another order are unequal. Both lists must be
        /// non-null or the comparison throws.
        /// </summary>
        public bool Equals(AlarmSetup other)
        {
            if (other == null)
                return false;
            // No == operator is declared for this type, so this is a reference check. It skips the
            // field comparison when both sides are the same instance.
            if (this == other)
                return true;
            return this.ID == other.ID &&
                   this.IsEnabled == other.IsEnabled &&
                   this.IsDigitalOutputEnabled == other.IsDigitalOutputEnabled &&
                   Comparison.IsContentEqual(this.SelectedGroupIDs, other.SelectedGroupIDs) &&
                   this.AlarmConditions.SequenceEqual(other.AlarmConditions) &&
                   this.Operator == other.Operator &&
                   this.CountToRaise == other.CountToRaise &&
                   this.Delay.Equals(other.Delay) &&
                   this.HoldTime.Equals(other.HoldTime) &&
                   this.DigitalOutput == other.DigitalOutput;
        }

        public override bool Equals(object obj) => Equals(obj as AlarmSetup);

        /// <summary>
        /// Every instance returns the same hash, which stays consistent with Equals whatever the
        /// fields hold.
        /// </summary>
        public override int GetHashCode() => 0;

        /// <summary>
        /// Both lists are rebuilt as new lists of their value-type items, so editing the copy's
        /// lists leaves the original untouched. Both lists must be non-null here.
        /// </summary>
        public AlarmSetup Clone() => new AlarmSetup
        {
            ID = this.ID,
            AlarmConditions = new List<AlarmConditionType>(this.AlarmConditions.Select(item => item)),
            CountToRaise = this.CountToRaise,
            Delay = this.Delay,
            HoldTime = this.HoldTime,
            IsDigitalOutputEnabled = this.IsDigitalOutputEnabled,
            IsEnabled = this.IsEnabled,
            Operator = this.Operator,
            SelectedGroupIDs = new List<uint>(this.SelectedGroupIDs.Select(item => item)),
            DigitalOutput = this.DigitalOutput
        };
    }
}
