/*
 * Maps a numbered digital input to a command with an enable flag. Equality is exact over the three
 * fields, the hash matches, and Clone copies them.
 */
using ModelSetupHistory.V1_0R30.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R30.Setup
{
    public class DigitalInputSetup : IEquatable<DigitalInputSetup>
    {
        public uint ID;
        public DigitalInputCommand InputCommand;
        public bool IsEnabled;

        public bool Equals(DigitalInputSetup other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            return ID == other.ID && InputCommand == other.InputCommand && IsEnabled == other.IsEnabled;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type test rejects instances of derived types before the typed comparison.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((DigitalInputSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Inside unchecked, casting the uint ID and the enum to int reinterprets their
                // bits, so IDs above int.MaxValue become negative instead of throwing.
                var hashCode = (int)ID;
                hashCode = (hashCode * 397) ^ (int)InputCommand;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                return hashCode;
            }
        }

        public DigitalInputSetup Clone() => new DigitalInputSetup
        {
            ID = ID,
            InputCommand = InputCommand,
            IsEnabled = IsEnabled
        };
    }
}
