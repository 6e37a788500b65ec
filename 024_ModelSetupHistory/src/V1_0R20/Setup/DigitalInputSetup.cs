/*
 * Stores one digital input: its ID, the command it triggers and whether it is enabled. Both Equals
 * overloads and GetHashCode use these three fields, and Clone copies them.
 */
using System;
using ModelSetupHistory.V1_0R20.Setup.Enums;

namespace ModelSetupHistory.V1_0R20.Setup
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

            return this.ID == other.ID && InputCommand == other.InputCommand && IsEnabled == other.IsEnabled;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires an exact type match, so a subclass instance compares unequal here.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((DigitalInputSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplication binds tighter than XOR, so this is ((ID*397) ^ command)*397 ^
                // flag. ID is cast from uint to int, and unchecked lets large values wrap.
                // Example: ID 1, command value 2 and enabled give (397^2)*397 ^ 1 = 399*397 ^ 1 =
                // 158403 ^ 1 = 158402.
                return ((int)ID * 397 ^ (int)InputCommand) * 397 ^ IsEnabled.GetHashCode();
            }
        }

        public DigitalInputSetup Clone()
        {
            return new DigitalInputSetup()
            {
                ID = ID,
                InputCommand = InputCommand,
                IsEnabled = IsEnabled
            };
        }
    }
}
