/*
 * Describes one digital input by an identifier, a command and an enabled flag, with field-by-field
 * equality, a matching hash and a copying Clone; the object overload of Equals accepts only an
 * instance of exactly the same runtime type.
 */
using System;
using Enums = Minoza.Model.Setup.Enums;

namespace Minoza.Model.Setup
{
    public class DigitalInputSetup : IEquatable<DigitalInputSetup>
    {
        public uint ID;
        public Enums.DigitalInputCommand InputCommand;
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

            // Comparing exact runtime types means an instance of a derived class never equals a
            // base instance through this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((DigitalInputSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // ID is a uint, so the unchecked cast wraps values above int.MaxValue; for
                // example, 4294967295 becomes -1 before the 397 multiply-XOR steps.
                var hashCode = (int) ID;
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
