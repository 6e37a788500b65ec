/*
 * Describes one alarm: enable flags, the group IDs it watches, conditions joined by a boolean
 * operator, a raise count and two timings. Equals compares group IDs by content but conditions in
 * order, and Clone builds new lists so the copy shares no list with the source.
 */
namespace ModelSetupHistory.V1_0R19.Setup
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using BaseUtil.Net.Collections;

	using Enums;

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
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// Conditions are compared pairwise in order with AlarmConditionSetup.Equals, which
			// needs both lists non-null. Delay and HoldTime use exact double equality, with no
			// tolerance.
			return ID == other.ID
			       && IsEnabled == other.IsEnabled
			       && IsBuzzerEnabled == other.IsBuzzerEnabled
			       && IsDigitalOutputEnabled == other.IsDigitalOutputEnabled
			       && Comparison.IsContentEqual(this.SelectedGroupIDs, other.SelectedGroupIDs)
			       && this.AlarmConditions.SequenceEqual(other.AlarmConditions)
			       && Operator == other.Operator
			       && CountToRaise == other.CountToRaise
			       && Delay.Equals(other.Delay)
			       && HoldTime.Equals(other.HoldTime);
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;

			if (obj.GetType() != this.GetType()) return false;

			return Equals((AlarmSetup) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				int hashCode = (int) ID;
				hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
				hashCode = (hashCode * 397) ^ IsBuzzerEnabled.GetHashCode();
				hashCode = (hashCode * 397) ^ IsDigitalOutputEnabled.GetHashCode();
				// Group IDs are XOR-folded over distinct values, so order and repeats do not
				// change the hash: [1, 2, 2] and [2, 1] both give 1 ^ 2 = 3.
				hashCode = (hashCode * 397) ^ (SelectedGroupIDs != null
					           ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode())
					           : 0);
				// Only the condition count enters the hash, so lists with different conditions
				// still hash alike when their lengths match.
				hashCode = (hashCode * 397) ^ (AlarmConditions != null ? AlarmConditions.Count : 0);
				hashCode = (hashCode * 397) ^ (int) Operator;
				hashCode = (hashCode * 397) ^ CountToRaise;
				hashCode = (hashCode * 397) ^ Delay.GetHashCode();
				hashCode = (hashCode * 397) ^ HoldTime.GetHashCode();
				return hashCode;
			}
		}

		/// <summary>
		/// Needs both lists non-null. The IDs are copied into a new list and each condition is
		/// cloned.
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
				SelectedGroupIDs = SelectedGroupIDs.Select(item => item).ToList()
			};
		}
	}
}
