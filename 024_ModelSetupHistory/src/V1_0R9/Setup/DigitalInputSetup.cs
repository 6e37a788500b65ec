/*
 * Describes one digital input: its ID, the command it triggers and whether it is enabled. Equality
 * compares these three fields in turn, the hash mixes the same three, and Clone copies them.
 */
using ModelSetupHistory.V1_0R9.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R9.Setup
{
	public class DigitalInputSetup : IEquatable<DigitalInputSetup>
	{
		public uint ID;

		public DigitalInputCommand InputCommand;

		public bool IsEnabled;

		public bool Equals(DigitalInputSetup other)
		{
			if (other == null)
			{
				return false;
			}
			if (this == other)
			{
				return true;
			}
			// The checks run ID, then command, then the enabled flag, and the first mismatch
			// returns false.
			if (ID != other.ID)
			{
				return false;
			}
			if (InputCommand != other.InputCommand)
			{
				return false;
			}
			if (IsEnabled != other.IsEnabled)
			{
				return false;
			}
			return true;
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
			// The exact runtime type must match, so an instance of a derived type never equals a
			// base DigitalInputSetup here.
			if (obj.GetType() != GetType())
			{
				return false;
			}
			return Equals((DigitalInputSetup)obj);
		}

		public override int GetHashCode()
		{
			// The uint ID and the enum are cast to int before mixing; with the default unchecked
			// arithmetic, IDs above int.MaxValue become negative instead of throwing.
			return (((int)ID * 397) ^ (int)InputCommand) * 397 ^ IsEnabled.GetHashCode();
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
