namespace ModelSetupHistory.V1_0R17.Setup {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Enums;
    using BaseUtil.Net.Collections;

    /// <summary>
    /// One alarm of the settings file. Two alarms are equal only when every field matches,
    /// including the ID.
    /// </summary>
    public class AlarmSetup: IEquatable<AlarmSetup>{
        ///<summary>Unique alarm ID</summary>
        public uint ID;

        ///<summary>True is the current alarm is enable with Message, Buzzer and Digital output activation</summary>
        public bool IsEnabled;

        ///<summary>True is the buzzer is enabled for the alarm</summary>
        public bool IsBuzzerEnabled;

        ///<summary>True is the digital output is enabled for the alarm</summary>
        public bool IsDigitalOutputEnabled;

        ///<summary>List of groupIDs affected by the alarm</summary>
        public List<uint> SelectedGroupIDs;

        ///<summary>List of conditions involved in the current alarm</summary>
        public List<AlarmConditionSetup> AlarmConditions;

        ///<summary>Operator to combine the conditions</summary>
        public BooleanOperator Operator;

        ///<summary>Number of conditions with the given Operator needed to trigger the alarm</summary>
        public int CountToRaise;

        /// <summary>Delay in µsec before stopping to raise</summary>
        public double Delay;

        /// <summary>Hold time in µsec after raising deactivation</summary>
        public double HoldTime;

        ///<summary>Compare current alarm setup to other alarm setup</summary>
        public bool Equals(AlarmSetup other) {
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            // SelectedGroupIDs are compared with Comparison.IsContentEqual, but AlarmConditions
            // use SequenceEqual, so the conditions must match in the same order. AlarmConditions
            // must be non-null on both sides, or SequenceEqual throws ArgumentNullException. Delay
            // and HoldTime are compared exactly, not within ModelSetup.DoublePrecision.
            return ID == other.ID && IsEnabled == other.IsEnabled && IsBuzzerEnabled == other.IsBuzzerEnabled &&
                   IsDigitalOutputEnabled == other.IsDigitalOutputEnabled &&
                   Comparison.IsContentEqual(SelectedGroupIDs, other.SelectedGroupIDs) &&
                   AlarmConditions.SequenceEqual(other.AlarmConditions) && Operator == other.Operator &&
                   CountToRaise == other.CountToRaise && Delay.Equals(other.Delay) &&
                   HoldTime.Equals(other.HoldTime);
        }

        ///<summary>Compare current alarm setup to other alarm setup</summary>
        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            // The exact runtime type must match, so an instance of a derived type never equals an
            // AlarmSetup.
            if (obj.GetType() != GetType()) {
                return false;
            }

            return Equals((AlarmSetup)obj);
        }

        ///<summary>Get alarm hashcode</summary>
        public override int GetHashCode() {
            // Unchecked lets the repeated multiply by 397 wrap past int.MaxValue instead of
            // throwing when the build checks overflow.
            unchecked {
                // The uint ID is cast unchecked, so IDs above int.MaxValue become negative:
                // 4294967295 gives -1.
                var hashCode = (int)ID;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsBuzzerEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsDigitalOutputEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0);
                hashCode = (hashCode * 397) ^ (AlarmConditions != null ? AlarmConditions.Count : 0);
                hashCode = (hashCode * 397) ^ (int)Operator;
                hashCode = (hashCode * 397) ^ CountToRaise;
                hashCode = (hashCode * 397) ^ Delay.GetHashCode();
                hashCode = (hashCode * 397) ^ HoldTime.GetHashCode();

                return hashCode;
            }
        }

        ///<summary>Clone alarm setup</summary>
        public AlarmSetup Clone()
                            => new AlarmSetup {ID = ID,
                                               AlarmConditions = AlarmConditions.Select(item => item.Clone()).ToList(),
                                               CountToRaise = CountToRaise, Delay = Delay, HoldTime = HoldTime,
                                               IsBuzzerEnabled = IsBuzzerEnabled,
                                               IsDigitalOutputEnabled = IsDigitalOutputEnabled, IsEnabled = IsEnabled,
                                               Operator = Operator,
                                               SelectedGroupIDs = new List<uint>(SelectedGroupIDs.Select(item => item))};
    }
}
