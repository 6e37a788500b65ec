/*
 * Describes one digital input: its ID, the command it triggers and whether it is enabled.
 * Equals(object) requires the exact runtime type before comparing the three fields, and the hash
 * and the copy cover the same three fields.
 */
using System;
using ModelSetupHistory.V1_0R8.Setup.Enums;

namespace ModelSetupHistory.V1_0R8.Setup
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

            return
                ID == other.ID &&
                InputCommand == other.InputCommand &&
                IsEnabled == other.IsEnabled;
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
                // The uint is cast to int. Inside unchecked, IDs above int.MaxValue wrap to
                // negative values instead of throwing.
                int hashCode = (int)ID;

                // The enum's underlying number goes into the hash. For ID 1, this step gives 397 ^
                // the command value.
                hashCode = (hashCode * 397) ^ (int)InputCommand;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();

                return hashCode;
            }
        }

        public DigitalInputSetup Clone()
        {
            var digitalInputSetup = new DigitalInputSetup();
            digitalInputSetup.ID = ID;
            digitalInputSetup.InputCommand = InputCommand;
            digitalInputSetup.IsEnabled = IsEnabled;

            return digitalInputSetup;
        }
    }
}
