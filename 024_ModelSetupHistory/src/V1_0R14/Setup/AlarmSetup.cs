/*
 * Models an alarm as values that can be compared and copied. AlarmSetup holds switches, a delay
 * and hold time, a raise count, a BooleanOperator, the watched group IDs and an ordered list of
 * AlarmConditionSetup entries. Equality goes field by field, and conditions are compared in list
 * order through AlarmConditionSetup.Equals. Both hashes mix fields by multiplying the running
 * value by 397 and XOR-ing the next one. Clone rebuilds both lists, so the copy shares neither
 * list with the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R14.Setup.Enums;

namespace ModelSetupHistory.V1_0R14.Setup
{
    /// <summary>
    /// All fields are nullable, so two conditions match only when each pair of fields is both unset
    /// or both set to the same value.
    /// </summary>
    public class AlarmConditionSetup : IEquatable<AlarmConditionSetup>
    {
        public uint? GateID;
        public bool? IsSignaled;
        public ThicknessLimitType? ThicknessLimitType;

        public bool Equals(AlarmConditionSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return GateID == other.GateID &&
                   IsSignaled == other.IsSignaled &&
                   ThicknessLimitType == other.ThicknessLimitType;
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

            // The type must match exactly, so an instance of a derived class is never equal
            // through this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((AlarmConditionSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // An unset field hashes as 0, so a condition with nothing set hashes to 0.
                return (((GateID.GetHashCode()*397) ^ IsSignaled.GetHashCode())*397) ^ ThicknessLimitType.GetHashCode();
            }
        }

        public AlarmConditionSetup Clone()
        {
            return new AlarmConditionSetup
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

        public List<AlarmConditionSetup> AlarmConditions;

        public BooleanOperator Operator;

        public int CountToRaise;

        public double Delay;

        public double HoldTime;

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

            // SequenceEqual throws ArgumentNullException if either AlarmConditions list is null,
            // so both lists must be set before comparing.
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

            return Equals((AlarmSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The (int) cast reinterprets the uint bits, so an ID above int.MaxValue starts
                // the hash as a negative number.
                int hashCode = (int) ID;
                hashCode = (hashCode*397) ^ IsEnabled.GetHashCode();
                hashCode = (hashCode*397) ^ IsBuzzerEnabled.GetHashCode();
                hashCode = (hashCode*397) ^ IsDigitalOutputEnabled.GetHashCode();
                // Distinct followed by XOR makes this term ignore order and repeats: [1, 2, 2] and
                // [2, 1] both give 1 ^ 2 = 3, and a null list adds 0.
                hashCode = (hashCode*397) ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0);
                // Only the count is hashed, which stays consistent with Equals because lists that
                // are SequenceEqual always have equal counts.
                hashCode = (hashCode*397) ^ (AlarmConditions != null ? AlarmConditions.Count : 0);
                hashCode = (hashCode*397) ^ (int) Operator;
                hashCode = (hashCode*397) ^ CountToRaise;
                hashCode = (hashCode*397) ^ Delay.GetHashCode();
                hashCode = (hashCode*397) ^ HoldTime.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Both AlarmConditions and SelectedGroupIDs must be non-null, since Select throws on a
        /// null source; each condition is cloned and the ID list is copied.
        /// </summary>
        public AlarmSetup Clone()
        {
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
                SelectedGroupIDs = new List<uint>(SelectedGroupIDs.Select(item => item)),
            };
        }
    }
}
