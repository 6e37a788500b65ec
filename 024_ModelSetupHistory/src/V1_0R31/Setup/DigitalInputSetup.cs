/*
 * Pairs an input ID with a command and an enabled flag, and gives these three members value
 * equality, a hash built from them and a copy.
 */
using ModelSetupHistory.V1_0R31.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R31.Setup
{
    public class DigitalInputSetup : IEquatable<DigitalInputSetup>
    {
        public uint ID;

        public DigitalInputCommand InputCommand;

        public bool IsEnabled;

        #region IEquatable implementation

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

            return (ID == other.ID) &&
                (InputCommand == other.InputCommand) &&
                (IsEnabled == other.IsEnabled);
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

            // The exact-type check keeps a derived instance from matching a base one.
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
                // The uint ID is cast to int without overflow checks, so large IDs wrap to
                // negative values; 4294967295 becomes -1. Example: ID 1, a command with value 2
                // and enabled give 1 * 397 ^ 2 = 399, then 399 * 397 ^ 1 = 158402.
                var hashCode = (int)ID;
                hashCode = (hashCode * 397) ^ (int)InputCommand;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                return hashCode;
            }
        }

        #endregion

        public DigitalInputSetup Clone()
        {
            return new DigitalInputSetup()
            {
                ID = ID,
                InputCommand = InputCommand,
                IsEnabled = IsEnabled,
            };
        }
    }
}
