/*
 * Holds an optional gate, an optional signaled flag and an optional thickness limit type, with
 * value equality, hashing and copying over those three.
 */
namespace ModelSetupHistory.V1_0R20.Setup
{
	using Enums;
	using System;

	public class AlarmConditionSetup : IEquatable<AlarmConditionSetup>
	{
		public uint? GateID;
		public bool? IsSignaled;
		public ThicknessLimitType? ThicknessLimitType;

		public bool Equals(AlarmConditionSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// All three fields are nullable, so an unset field matches only an unset field.
			return GateID == other.GateID && IsSignaled == other.IsSignaled && ThicknessLimitType == other.ThicknessLimitType;
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != this.GetType()) return false;
			return Equals((AlarmConditionSetup) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Each step multiplies by 397 and XORs in the next field. An unset field
				// contributes 0, so three unset fields give 0.
				int hashCode = GateID.GetHashCode();
				hashCode = (hashCode * 397) ^ IsSignaled.GetHashCode();
				hashCode = (hashCode * 397) ^ ThicknessLimitType.GetHashCode();
				return hashCode;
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
}
