/*
 * Holds one alarm condition with value equality, a matching hash and a copy method. It has three
 * optional fields: a gate ID, a signaled flag and a thickness limit type. In Equals, an unset
 * field never matches a set one, even when the set value is the type's default.
 */
using ModelSetupHistory.V1_0R9.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R9.Setup
{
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
			if (this == other)
			{
				return true;
			}
			uint? gateID = GateID;
			uint? gateID2 = other.GateID;
			// Both the value and HasValue must agree, so a null GateID against 0 gives false even
			// though GetValueOrDefault returns 0 for each.
			if (gateID.GetValueOrDefault() == gateID2.GetValueOrDefault() && gateID.HasValue == gateID2.HasValue)
			{
				bool? isSignaled = IsSignaled;
				bool? isSignaled2 = other.IsSignaled;
				if (isSignaled.GetValueOrDefault() == isSignaled2.GetValueOrDefault() && isSignaled.HasValue == isSignaled2.HasValue)
				{
					ThicknessLimitType? thicknessLimitType = ThicknessLimitType;
					ThicknessLimitType? thicknessLimitType2 = other.ThicknessLimitType;
					if (thicknessLimitType.GetValueOrDefault() == thicknessLimitType2.GetValueOrDefault() && thicknessLimitType.HasValue == thicknessLimitType2.HasValue)
					{
						return true;
					}
				}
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
			return Equals((AlarmConditionSetup)obj);
		}

		public override int GetHashCode()
		{
			// A nullable with no value hashes to 0, so null and 0 share a hash part, which is
			// allowed since only equal objects must hash alike.
			return ((GateID.GetHashCode() * 397) ^ IsSignaled.GetHashCode()) * 397 ^ ThicknessLimitType.GetHashCode();
		}

		/// <summary>
		/// All three fields are nullable value types, so the copy shares nothing with the original.
		/// </summary>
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
}
