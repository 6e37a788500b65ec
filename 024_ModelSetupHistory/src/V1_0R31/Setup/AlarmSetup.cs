/*
 * Holds one alarm's settings as public fields, compares two alarms field by field and copies one.
 * Equals returns at the first field that differs, and Clone builds a new instance from this one's
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R31.Setup.Enums;
using BaseUtil.Net.Collections;

namespace ModelSetupHistory.V1_0R31.Setup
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

        /// <summary>
        /// Null gives false and the same instance gives true, then the checks run in declaration
        /// order and stop at the first mismatch. The two lists are compared differently: the group
        /// IDs go through Comparison.IsContentEqual, and the conditions use SequenceEqual, which
        /// needs the same length and the same items in the same order.
        /// </summary>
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

            if (Comparison.IsContentEqual(SelectedGroupIDs, other.SelectedGroupIDs) == false)
            {
                return false;
            }
            
            if (AlarmConditions.SequenceEqual(other.AlarmConditions) == false)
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

            if(Delay.Equals(other.Delay) == false)
            {
                return false;
            }

            if (HoldTime.Equals(other.HoldTime) == false)
            {
                return false;
            }

            if (DigitalOutput != other.DigitalOutput)
            {
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Anything that is not an AlarmSetup becomes null through the as cast and so compares
        /// unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as AlarmSetup);
        }

        /// <summary>
        /// A constant hash agrees with any Equals result, since equal setups always share it.
        /// Lookups in hashed collections then rest on Equals alone.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// Both lists are rebuilt as new List instances, so adding to or removing from the copy's
        /// lists leaves the original's lists untouched.
        /// </summary>
        public AlarmSetup Clone()
        {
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
                SelectedGroupIDs =  new List<uint>(SelectedGroupIDs.Select(item => item)),
                DigitalOutput = DigitalOutput
            };
        }
    }
}
