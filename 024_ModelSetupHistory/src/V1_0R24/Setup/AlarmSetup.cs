/*
 * Holds alarm settings. AlarmSetup groups a list of AlarmConditionSetup entries with the group IDs
 * they apply to, an operator joining the conditions, and count, delay and hold-time values. Both
 * types compare by value field by field, hash in step with that comparison, and copy themselves
 * through Clone. A cloned alarm shares no lists or condition objects with its source. AlarmSetup's
 * comparison and cloning call AlarmConditionSetup for each condition, so a change to how a
 * condition compares or copies also changes the alarm result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R24.Setup.Enums;

namespace ModelSetupHistory.V1_0R24.Setup
{
    /// <summary>
    /// A single alarm condition. Each field is nullable, and an unset field counts as a value
    /// distinct from any set one.
    /// </summary>
    public class AlarmConditionSetup : IEquatable<AlarmConditionSetup>
    {
        public uint? GateID;

        public bool? IsSignaled;

        public ModelSetupHistory.V1_0R24.Setup.Enums.ThicknessLimitType? ThicknessLimitType;

        public bool Equals(AlarmConditionSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (this == other)
            {
                return true;
            }
            uint? gateID = GateID;
            uint? otherGateID = other.GateID;
            // Value and presence are both matched. GateID null against 0 gives equal
            // GetValueOrDefault results (0 and 0) but unequal HasValue, so the check fails. Two
            // nulls pass.
            if (((gateID.GetValueOrDefault() == otherGateID.GetValueOrDefault()) & (gateID.HasValue == otherGateID.HasValue)) != false)
            {
                bool? isSignaled = IsSignaled;
                bool? otherIsSignaled = other.IsSignaled;
                if (((isSignaled.GetValueOrDefault() == otherIsSignaled.GetValueOrDefault()) & (isSignaled.HasValue == otherIsSignaled.HasValue)) != false)
                {
                    // Lifted nullable equality gives true when both are null and false when only
                    // one is.
                    return ThicknessLimitType == other.ThicknessLimitType;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// The exact runtime type must match before the typed overload runs, so a derived instance
        /// never equals a base one here.
        /// </summary>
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
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((ModelSetupHistory.V1_0R24.Setup.AlarmConditionSetup)obj);
        }

        public override int GetHashCode()
        {
            // A nullable with no value hashes as 0, so null and a zero or false value hash alike.
            // Equals still tells them apart.
            return ((GateID.GetHashCode() * 397) ^ IsSignaled.GetHashCode()) * 397 ^ ThicknessLimitType.GetHashCode();
        }

        public ModelSetupHistory.V1_0R24.Setup.AlarmConditionSetup Clone()
        {
            return new ModelSetupHistory.V1_0R24.Setup.AlarmConditionSetup
            {
                GateID = GateID,
                IsSignaled = IsSignaled,
                ThicknessLimitType = ThicknessLimitType
            };
        }
    }

    public class AlarmSetup : IEquatable<AlarmSetup>
    {
        public uint ID;

        public bool IsEnabled;

        public bool IsBuzzerEnabled;

        public bool IsDigitalOutputEnabled;

        public List<uint> SelectedGroupIDs;

        public List<ModelSetupHistory.V1_0R24.Setup.AlarmConditionSetup> AlarmConditions;

        public ModelSetupHistory.V1_0R24.Setup.Enums.BooleanOperator Operator;

        public int CountToRaise;

        public double Delay;

        public double HoldTime;

        public bool Equals(AlarmSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (this == other)
            {
                return true;
            }
            // Scalar fields are checked first. A mismatch there returns false without touching
            // either list.
            if (ID == other.ID && IsEnabled == other.IsEnabled && IsBuzzerEnabled == other.IsBuzzerEnabled && IsDigitalOutputEnabled == other.IsDigitalOutputEnabled)
            {
                List<uint> selectedGroupIDs = SelectedGroupIDs;
                List<uint> collection = other.SelectedGroupIDs;
                // SequenceEqual compares conditions in order and calls AlarmConditionSetup's typed
                // Equals on each pair. Delay and HoldTime use double.Equals, so they must match
                // exactly.
                if (Comparison.IsContentEqual<uint>(selectedGroupIDs, collection) && AlarmConditions.SequenceEqual(other.AlarmConditions) && Operator == other.Operator && CountToRaise == other.CountToRaise && Delay.Equals(other.Delay))
                {
                    return HoldTime.Equals(other.HoldTime);
                }
                return false;
            }
            return false;
        }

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
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((ModelSetupHistory.V1_0R24.Setup.AlarmSetup)obj);
        }

        public override int GetHashCode()
        {
            // Group IDs are folded with XOR over their Distinct values, so order and repeats do
            // not change the hash. Conditions add only their count, so alarms that differ only in
            // condition contents share a hash, and Equals separates them.
            return (((((((((int)ID * 397 ^ IsEnabled.GetHashCode()) * 397 ^ IsBuzzerEnabled.GetHashCode()) * 397 ^ IsDigitalOutputEnabled.GetHashCode()) * 397 ^ ((SelectedGroupIDs != null) ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0)) * 397 ^ ((AlarmConditions != null) ? AlarmConditions.Count : 0)) * 397 ^ (int)Operator) * 397 ^ CountToRaise) * 397 ^ Delay.GetHashCode()) * 397 ^ HoldTime.GetHashCode();
        }

        /// <summary>
        /// The condition list gets a clone of each entry and SelectedGroupIDs gets a new list of
        /// the same IDs. Edits to the copy's lists or conditions leave this instance unchanged.
        /// </summary>
        public ModelSetupHistory.V1_0R24.Setup.AlarmSetup Clone()
        {
            return new ModelSetupHistory.V1_0R24.Setup.AlarmSetup
            {
                ID = ID,
                AlarmConditions = AlarmConditions.Select((ModelSetupHistory.V1_0R24.Setup.AlarmConditionSetup item) => item.Clone()).ToList(),
                CountToRaise = CountToRaise,
                Delay = Delay,
                HoldTime = HoldTime,
                IsBuzzerEnabled = IsBuzzerEnabled,
                IsDigitalOutputEnabled = IsDigitalOutputEnabled,
                IsEnabled = IsEnabled,
                Operator = Operator,
                SelectedGroupIDs = new List<uint>(SelectedGroupIDs.Select((uint item) => item))
            };
        }
    }
}
