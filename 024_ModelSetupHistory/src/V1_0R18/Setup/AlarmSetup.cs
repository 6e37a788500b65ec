/*
 * Describes one alarm: enable flags, a list of group IDs, an ordered list of conditions joined by
 * an operator, and counting and timing values. Equals compares the group IDs through
 * Comparison.IsContentEqual, the conditions in order and the rest by value. GetHashCode mixes
 * every field with the multiplier 397, but it reduces the two lists to order-free summaries. Clone
 * builds new lists for both, so the copy shares no list with the source.
 */
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R18.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R18.Setup
{
  public class AlarmSetup : IEquatable<AlarmSetup>
  {
    #region Constructors
    #endregion

    #region Members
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
    #endregion

    #region IEquatable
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

      return Equals((AlarmSetup)obj);
    }

    public override int GetHashCode()
    {
      // Group IDs are combined by XOR over distinct values, so order and repeats do not change the
      // hash: {1, 2, 2} and {2, 1} both give 1 ^ 2 = 3. Conditions add only their count, so
      // reordering them leaves the hash unchanged.
      return (((((((((int)ID * 397 ^
                     IsEnabled.GetHashCode()) * 397 ^
                    IsBuzzerEnabled.GetHashCode()) * 397 ^
                   IsDigitalOutputEnabled.GetHashCode()) * 397 ^
                  (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0)) * 397 ^
                 (AlarmConditions != null ? AlarmConditions.Count : 0)) * 397 ^
                (int)Operator) * 397 ^
               CountToRaise) * 397 ^
              Delay.GetHashCode()) * 397 ^
             HoldTime.GetHashCode();
    }
    #endregion

    #region Clone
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
        SelectedGroupIDs = new List<uint>(SelectedGroupIDs.Select(item => item))
      };
    }
    #endregion
  }
}
