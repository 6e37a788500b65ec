/*
 * Describes one digital input by ID, the command it triggers and whether it is enabled, with value
 * equality over all three fields and a field-by-field copy.
 */
using System;
using ModelSetupHistory.V1_0R32.Setup.Enums;

namespace ModelSetupHistory.V1_0R32.Setup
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

        /// <summary>
        /// Mixes the fields with the multiplier 397 inside unchecked, so overflow wraps instead of
        /// throwing. For example, ID 2, command value 1 and enabled give ((794 ^ 1) * 397) ^ 1 =
        /// 315614. The cast turns IDs above int.MaxValue negative before mixing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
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
                ID = ID,
                InputCommand = InputCommand,
                IsEnabled = IsEnabled
            };
        }
    }
}
