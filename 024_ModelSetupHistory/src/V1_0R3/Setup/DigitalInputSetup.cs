/*
 * Describes one digital input: an ID, the command it triggers and an enable flag. Equals(object)
 * rejects null and any instance whose runtime type differs, then defers to the typed Equals, which
 * compares the three fields. GetHashCode mixes the same three fields, and Clone copies them into a
 * new instance.
 */
using System;
using ModelSetupHistory.V1_0R3.Setup.Enums;

namespace ModelSetupHistory.V1_0R3.Setup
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

            return ReferenceEquals(this, other) || ID == other.ID &&
                                   InputCommand == other.InputCommand &&
                                   IsEnabled == other.IsEnabled;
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
                // The uint ID is cast to int, so an ID above int.MaxValue wraps to a negative
                // number. For example, ID 1 with command value 2, enabled: (1*397) ^ 2 = 399, then
                // 399*397 = 158403, then 158403 ^ 1 = 158402.
                var hashCode = (int)ID;
                hashCode = (hashCode * 397) ^ (int)InputCommand;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                return hashCode;
            }
        }

        public DigitalInputSetup Clone()
        {
            return new DigitalInputSetup
            {
                ID = ID, InputCommand = InputCommand, IsEnabled = IsEnabled
            };
        }
    }
}
