/*
 * Describes one digital input: its ID, the command it triggers and whether it is enabled. The
 * typed Equals compares all three fields. Equals(object) first rejects null and any object whose
 * runtime type differs exactly, then delegates to the typed Equals. Clone copies the three values.
 */
using ModelSetupHistory.V1_0R21.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R21.Setup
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

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return ID == other.ID && InputCommand == other.InputCommand && IsEnabled == other.IsEnabled;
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
                // negative values. Example: ID 2, a command whose value is 3, enabled: 794 ^ 3 =
                // 793, then 314821 ^ 1 = 314820.
                int hashCode = (int)ID;
                hashCode = (hashCode * 397) ^ (int)InputCommand;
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
