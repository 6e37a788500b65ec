/*
 * Holds one alarm's configuration with value equality and copying. Equals compares every field and
 * stops at the first difference. Clone builds a new instance with fresh lists, so a clone compares
 * equal to its source but its lists can be changed on their own. GetHashCode returns a constant,
 * which keeps it consistent with the field-based Equals while every field stays public and
 * mutable.
 */
using BaseUtil.Net.Collections;
using Minoza.Model.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.Setup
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
        public int Delay;
        public int HoldTime;
        public AlarmDigitalOutputType DigitalOutput;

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

            if (ID != other.ID)
            {
                return false;
            }

            if (IsEnabled != other.IsEnabled)
            {
                return false;
            }

            if (IsDigitalOutputEnabled != other.IsDigitalOutputEnabled)
            {
                return false;
            }

            // Group IDs go through Comparison.IsContentEqual, while the conditions below use
            // SequenceEqual, which needs the same conditions in the same order: [A, B] and [B, A]
            // are unequal there.
            if (!Comparison.IsContentEqual(SelectedGroupIDs, other.SelectedGroupIDs))
            {
                return false;
            }

            if (!AlarmConditions.SequenceEqual(other.AlarmConditions))
            {
                return false;
            }

            if (Operator != other.Operator)
            {
                return false;
            }

            if (CountToRaise != other.CountToRaise)
            {
                return false;
            }

            // Equals on int gives the same result as comparing the two values with !=.
            if (!Delay.Equals(other.Delay))
            {
                return false;
            }

            if (!HoldTime.Equals(other.HoldTime))
            {
                return false;
            }

            if (DigitalOutput != other.DigitalOutput)
            {
                return false;
            }

            return true;
        }

        public override bool Equals(Object obj)
        {
            return Equals(obj as AlarmSetup);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public AlarmSetup Clone()
        {
            // Select(item => item).ToList() builds a new list, and the elements are enum and uint
            // values, so the clone's lists share nothing with the original's.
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
                       SelectedGroupIDs = SelectedGroupIDs.Select(item => item).ToList(),
                       DigitalOutput = DigitalOutput
                   };
        }
    }
}
