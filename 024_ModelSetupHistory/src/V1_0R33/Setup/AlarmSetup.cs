/*
 * Holds one alarm's settings as public fields and gives them value equality and a copy. Equals
 * walks the fields in a fixed order and returns false at the first difference, comparing the two
 * lists by content rather than by reference. Clone builds a new instance whose lists are fresh
 * copies, so a clone starts equal to its source and can then be edited apart from it.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R33.Setup.Enums;

namespace ModelSetupHistory.V1_0R33.Setup
{
    public class AlarmSetup : System.IEquatable<AlarmSetup>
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

        #region IEquatable Interface

        public bool Equals(AlarmSetup other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            else if (ReferenceEquals(this, other))
            {
                return true;
            }
            else
            {
                // Fields are checked one at a time and the first mismatch returns false, so later
                // fields, including the lists, are never read for that call.
                if (ID != other.ID)
                {
                    return false;
                }
                else if (IsEnabled != other.IsEnabled)
                {
                    return false;
                }
                else if (IsDigitalOutputEnabled != other.IsDigitalOutputEnabled)
                {
                    return false;
                }
                else if (!Comparison.IsContentEqual(SelectedGroupIDs, other.SelectedGroupIDs))
                {
                    return false;
                }
                else if (!AlarmConditions.SequenceEqual(other.AlarmConditions))
                {
                    // AlarmConditions is compared with SequenceEqual, so the same conditions in a
                    // different order count as different; a null list on either side makes
                    // SequenceEqual throw ArgumentNullException.
                    return false;
                }
                else if (Operator != other.Operator)
                {
                    return false;
                }
                else if (CountToRaise != other.CountToRaise)
                {
                    return false;
                }
                else if (!Delay.Equals(other.Delay))
                {
                    return false;
                }
                else if (!HoldTime.Equals(other.HoldTime))
                {
                    return false;
                }
                else if (DigitalOutput != other.DigitalOutput)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public override bool Equals(object obj)
        {
            // Any object that is not an AlarmSetup becomes null through as, and the typed Equals
            // returns false for null.
            return Equals(obj as AlarmSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash keeps equal alarms hashing alike even though Equals reads mutable
            // lists that could change after the instance is hashed.
            return 0;
        }

        #endregion

        #region ObjectClone

        public AlarmSetup Clone()
        {
            // Select(item => item).ToList() builds new lists holding the same elements, so adding
            // to or removing from a clone's list leaves the source list untouched; a null list
            // here makes Select throw ArgumentNullException.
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
                DigitalOutput = DigitalOutput,
            };
        }
        #endregion
    }
}
