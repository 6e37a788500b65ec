/*
 * Holds one alarm's settings as public fields and decides equality member by member.
 * Equals(AlarmSetup) checks null and identity first, then stops at the first field that differs.
 * Equals(object) routes through the typed overload. Clone builds a new instance with fresh lists,
 * so later edits to either copy's lists stay apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using ModelSetupHistory.V1_0R32.Setup.Enums;

namespace ModelSetupHistory.V1_0R32.Setup
{
	public class AlarmSetup : IEquatable<AlarmSetup>
	{
		#region Public Fields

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

		#endregion

		#region Public Methods

		/// <summary>
		/// Group IDs are compared through Comparison.IsContentEqual. Alarm conditions go through
		/// SequenceEqual, which needs the same elements in the same order, so conditions [A, B] and
		/// [B, A] are not equal.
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

		/// <summary>
		/// A non-AlarmSetup argument becomes null through the as cast, so the typed overload
		/// returns false.
		/// </summary>
		public override bool Equals(object obj)
		{
			return Equals(obj as AlarmSetup);
		}

		public override int GetHashCode()
		{
			return 0;
		}

		/// <summary>
		/// Both lists are rebuilt, one with Select and ToList and one with the List constructor, so
		/// the clone never holds the same list object as this instance.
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
				SelectedGroupIDs = new List<uint>(SelectedGroupIDs.Select(item => item)),
				DigitalOutput = DigitalOutput
			};
		}

		#endregion
	}
}
