/*
 * Holds one alarm's settings as public fields and gives them value equality and a copy method.
 * Equals checks the fields one by one and returns false at the first one that differs. The group
 * ID list is compared through Comparison.IsContentEqual, while the condition list must match item
 * by item in order. Clone builds a new instance with fresh lists, so adding to or removing from
 * the copy's lists leaves the source's lists unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R36.Setup.Enums;

namespace ModelSetupHistory.V1_0R36.Setup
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

            // No == operator is defined in this class, so this is a reference check that returns
            // true early when an instance is compared with itself.
            if (this == other)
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

            if (!Comparison.IsContentEqual(SelectedGroupIDs, other.SelectedGroupIDs))
            {
                return false;
            }

            // SequenceEqual is order sensitive: conditions [A, B] against [B, A] make the two
            // setups unequal even though they hold the same items.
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

        public override bool Equals(object obj)
        {
            return Equals(obj as AlarmSetup);
        }

        /// <summary>
        /// Every instance returns the same constant, so any two setups that Equals treats as equal
        /// also share a hash code, whatever their field values.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// Both lists are rebuilt as new List objects, but their items are copied as they are.
        /// </summary>
        public AlarmSetup Clone()
        {
            return new AlarmSetup()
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
