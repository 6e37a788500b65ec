/*
 * Holds one digital input's ID, command and enabled flag, with equality over all three, a hash and
 * a copy.
 */
using ModelSetupHistory.V1_0R29.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R29.Setup
{
    public class DigitalInputSetup : IEquatable<DigitalInputSetup>
    {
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

            return ID == other.ID &&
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

            // This is an exact type match, so a derived instance never equals a DigitalInputSetup.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((DigitalInputSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // ID and InputCommand are cast to int, and the products wrap inside unchecked.
                // Each field goes through the same multiply-by-397-and-XOR step.
                var hashCode = (int) ID;
                hashCode = (hashCode*397) ^ (int) InputCommand;
                hashCode = (hashCode*397) ^ IsEnabled.GetHashCode();
                return hashCode;
            }
        }

        public DigitalInputSetup Clone()
        {
            // All three fields copy by assignment.
            return new DigitalInputSetup()
            {
                ID = ID,
                InputCommand = InputCommand,
                IsEnabled = IsEnabled
            };
        }

        /// <summary>
        /// ID is compared and hashed like the other fields, and nothing here keeps IDs unique
        /// across inputs.
        /// </summary>
        public uint ID;
        public DigitalInputCommand InputCommand;
        public bool IsEnabled;
    }
}
