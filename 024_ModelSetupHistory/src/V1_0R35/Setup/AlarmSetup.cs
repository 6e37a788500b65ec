/*
 * Holds one alarm's settings as public fields and supports value comparison and copying. Equals
 * checks each field and stops at the first difference. Group IDs go through
 * Comparison.IsContentEqual, and alarm conditions are matched in list order. Clone builds new
 * lists for both collections, so edits to the copy's lists do not reach the original.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R35.Setup.Enums;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class AlarmSetup : IEquatable<AlarmSetup>
    {
        public uint ID;
        public bool IsEnabled;
        public bool IsDigitalOutputEnabled;
        public List<uint> SelectedGroupIDs;
        public List<AlarmConditionType> AlarmConditions;
        public BooleanOperator Operator;
        public int CountToRaise;
        public Int32 Delay;
        public Int32 HoldTime;
        public AlarmDigitalOutputType DigitalOutput;

        #region IEquatable<AlarmSetup> Members
        public bool Equals(AlarmSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            if (ID != other.ID) return false;
            if (IsEnabled != other.IsEnabled) return false;
            if (IsDigitalOutputEnabled != other.IsDigitalOutputEnabled) return false;
            if (!Comparison.IsContentEqual(SelectedGroupIDs, other.SelectedGroupIDs)) return false;
            // SequenceEqual matches conditions position by position, so the same conditions in
            // another order compare unequal; both lists must be non-null.
            if (!AlarmConditions.SequenceEqual(other.AlarmConditions)) return false;
            if (Operator != other.Operator) return false;
            if (CountToRaise != other.CountToRaise) return false;
            if (!Delay.Equals(other.Delay)) return false;
            if (!HoldTime.Equals(other.HoldTime)) return false;
            if (DigitalOutput != other.DigitalOutput) return false;
            return true;
        }
        #endregion
        public override bool Equals(object obj)
        {
            return Equals(obj as AlarmSetup);
        }

        public override int GetHashCode()
        {
            // Every instance hashes to 0, so setups that Equals calls equal always share a hash
            // whatever their lists hold.
            return 0;
        }

        public AlarmSetup Clone()
        {
            // Both lists must be non-null; the copy gets fresh List instances holding the same
            // elements.
            return new AlarmSetup
            {
                ID = ID,
                AlarmConditions = AlarmConditions.Select(item => item).ToList(),
                CountToRaise = CountToRaise,
                Delay = Delay,
                HoldTime = HoldTime,
                IsDigitalOutputEnabled = IsDigitalOutputEnabled,
                IsEnabled = IsEnabled,
                Operator = Operator,
                SelectedGroupIDs = new List<uint>(SelectedGroupIDs.Select(item => item)),
                DigitalOutput = DigitalOutput
            };
        }
    }
}
