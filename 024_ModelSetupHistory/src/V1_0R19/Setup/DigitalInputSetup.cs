/*
 * Maps one digital input, identified by a uint ID, to a command and an enabled flag. Equals needs
 * all three to match and rejects other runtime types. GetHashCode mixes the same three values, and
 * Clone copies them.
 */
namespace ModelSetupHistory.V1_0R19.Setup
{
	using System;
	using Enums;

	public class DigitalInputSetup : IEquatable<DigitalInputSetup>
	{
		public uint ID;
		public DigitalInputCommand InputCommand;
		public bool IsEnabled;

		public bool Equals(DigitalInputSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return ID == other.ID &&
			       InputCommand == other.InputCommand &&
			       IsEnabled == other.IsEnabled;
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != this.GetType()) return false;
			return Equals((DigitalInputSetup) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// The uint ID is cast unchecked, so IDs above int.MaxValue wrap to negative values
				// without throwing. The enum contributes its underlying integer value.
				int hashCode = (int) ID;
				hashCode = (hashCode * 397) ^ (int) InputCommand;
				hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
				return hashCode;
			}
		}

		public DigitalInputSetup Clone()
		{
			return new DigitalInputSetup
			{
				ID = ID,
				InputCommand = InputCommand,
				IsEnabled = IsEnabled
			};
		}
	}
}
