/*
 * Holds one C-scan source choice: three flags for thickness, position and amplitude, plus an
 * optional gate. Equals compares the flags, then the gate. The hash and Clone use the same four
 * fields.
 */
using ModelSetupHistory.V1_0R9.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R9.Setup
{
	public class CScanSourceSetup : IEquatable<CScanSourceSetup>
	{
		public bool IsThickness;

		public bool IsPosition;

		public bool IsAmplitude;

		public GateID? Gate;

		public bool Equals(CScanSourceSetup other)
		{
			if (other == null)
			{
				return false;
			}
			if (this == other)
			{
				return true;
			}
			if (IsThickness == other.IsThickness && IsPosition == other.IsPosition && IsAmplitude == other.IsAmplitude)
			{
				GateID? gate = Gate;
				GateID? gate2 = other.Gate;
				// An unset gate only matches another unset gate; comparing GetValueOrDefault alone
				// would make null equal to the enum's zero value.
				if (gate.GetValueOrDefault() == gate2.GetValueOrDefault() && gate.HasValue == gate2.HasValue)
				{
					return true;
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
			return Equals((CScanSourceSetup)obj);
		}

		public override int GetHashCode()
		{
			// Gate contributes 0 when unset, the same as a gate whose value hashes to 0.
			return (((IsThickness.GetHashCode() * 397) ^ IsPosition.GetHashCode()) * 397 ^ IsAmplitude.GetHashCode()) * 397 ^ Gate.GetHashCode();
		}

		public CScanSourceSetup Clone()
		{
			return new CScanSourceSetup
			{
				IsThickness = IsThickness,
				IsPosition = IsPosition,
				IsAmplitude = IsAmplitude,
				Gate = Gate
			};
		}
	}
}
