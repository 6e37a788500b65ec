/*
 * Describes one digital input by its ID, its assigned command and an enabled flag. Equality is
 * exact on all three fields, and Clone copies them as values.
 */
using ModelSetupHistory.V1_0R36.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R36.Setup
{
    public class DigitalInputSetup : IEquatable<DigitalInputSetup>
    {
        public UInt32               ID;

        public DigitalInputCommand  InputCommand;

        public bool                 IsEnabled;

        public bool Equals(DigitalInputSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return ID == other.ID && InputCommand == other.InputCommand && IsEnabled == other.IsEnabled;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((DigitalInputSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The uint ID is cast unchecked, so IDs above int.MaxValue wrap to negative
                // numbers. For ID 3, command value 2 and enabled true, the steps give 3, then 1191
                // ^ 2 = 1189, then 472033 ^ 1 = 472032.
                var hashCode = (int)ID;
                hashCode = (hashCode*397) ^ (int) InputCommand;
                hashCode = (hashCode*397) ^ IsEnabled.GetHashCode();
                return hashCode;
            }
        }

        #region Cloner

        public DigitalInputSetup Clone()
        {
            return new DigitalInputSetup
            {
                ID = ID,
                InputCommand = InputCommand,
                IsEnabled = IsEnabled
            };
        }

        #endregion
    }
}
