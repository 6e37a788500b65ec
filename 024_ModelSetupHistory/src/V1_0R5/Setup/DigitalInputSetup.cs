/*
 * Describes one digital input: its ID, the command it triggers and whether it is enabled.
 * Equals(object) requires the exact runtime type, then all three fields must match; the hash mixes
 * the same three fields and Clone copies them.
 */
namespace ModelSetupHistory.V1_0R5.Setup
{
    using System;

    using ModelSetupHistory.V1_0R5.Setup.Enums;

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

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return ID == other.ID 
                   && InputCommand == other.InputCommand 
                   && IsEnabled == other.IsEnabled;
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

            return Equals((DigitalInputSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The uint ID is cast to int inside unchecked, so IDs above int.MaxValue wrap to
                // negative values. Example: ID 3, a command with numeric value 1, enabled: (1191 ^
                // 1)*397 ^ 1 = 1190*397 ^ 1 = 472431.
                return (((int)ID * 397) 
                        ^ (int)InputCommand) * 397 
                        ^ IsEnabled.GetHashCode();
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
