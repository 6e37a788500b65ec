/*
 * Describes one alarm: its switches, the group IDs it watches, its conditions, how they are
 * combined and its timing values. Equals compares every field. Group IDs go through
 * Comparison.IsContentEqual, and conditions are compared in order with AlarmConditionSetup.Equals.
 * The hash folds the fields together with the 397 multiply-and-xor pattern. Clone deep-copies both
 * lists.
 */
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R9.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R9.Setup
{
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
			if (this == other)
			{
				return true;
			}
			// Delay and HoldTime are compared exactly with double.Equals, not within
			// ModelSetup.DoublePrecision, so values that differ only in their last bit count as
			// different alarms.
			if (ID == other.ID && IsEnabled == other.IsEnabled && IsBuzzerEnabled == other.IsBuzzerEnabled && IsDigitalOutputEnabled == other.IsDigitalOutputEnabled && Comparison.IsContentEqual(SelectedGroupIDs, other.SelectedGroupIDs) && AlarmConditions.SequenceEqual(other.AlarmConditions) && Operator == other.Operator && CountToRaise == other.CountToRaise && Delay.Equals(other.Delay))
			{
				return HoldTime.Equals(other.HoldTime);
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
			return Equals((AlarmSetup)obj);
		}

		public override int GetHashCode()
		{
			// Group IDs add an order-free part: duplicates are dropped, then the rest are xored,
			// so [1, 2] and [2, 1, 1] give the same part. Conditions add only their count, so
			// lists of equal length add the same part whatever their content.
			return ((((((((((int)ID * 397) ^ IsEnabled.GetHashCode()) * 397 ^ IsBuzzerEnabled.GetHashCode()) * 397 ^ IsDigitalOutputEnabled.GetHashCode()) * 397 ^ ((SelectedGroupIDs != null) ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0)) * 397 ^ ((AlarmConditions != null) ? AlarmConditions.Count : 0)) * 397 ^ (int)Operator) * 397 ^ CountToRaise) * 397 ^ Delay.GetHashCode()) * 397 ^ HoldTime.GetHashCode();
		}

		/// <summary>
		/// Both lists are enumerated directly, so AlarmConditions and SelectedGroupIDs must be
		/// non-null here. Each condition is cloned, and the IDs are copied into a new list.
		/// </summary>
		public AlarmSetup Clone()
		{
			return new AlarmSetup
			{
				ID = ID,
				AlarmConditions = (from item in AlarmConditions
					select item.Clone()).ToList(),
				CountToRaise = CountToRaise,
				Delay = Delay,
				HoldTime = HoldTime,
				IsBuzzerEnabled = IsBuzzerEnabled,
				IsDigitalOutputEnabled = IsDigitalOutputEnabled,
				IsEnabled = IsEnabled,
				Operator = Operator,
				SelectedGroupIDs = new List<uint>((from item in SelectedGroupIDs
					select item).ToList())
			};
		}
	}
}
