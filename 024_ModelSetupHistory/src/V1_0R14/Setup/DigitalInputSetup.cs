/*
 * Records, for one digital input identified by ID, its command and whether it is enabled, with
 * value equality, a matching 397-based hash and a member-wise copy.
 */
using System;
using ModelSetupHistory.V1_0R14.Setup.Enums;

namespace ModelSetupHistory.V1_0R14.Setup
{
    public class DigitalInputSetup : IEquatable<DigitalInputSetup>
    {
        public uint ID;

        public DigitalInputCommand InputCommand;

        public bool IsEnabled;

        #region IEquatable Implementation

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

            // The type must match exactly, so an instance of a derived class never equals one
            // through this overload.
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
                // For ID 2, a command with value 1 and IsEnabled true: 2 * 397 = 794, 794 ^ 1 =
                // 795, 795 * 397 = 315615, and 315615 ^ 1 = 315614. An ID above int.MaxValue turns
                // negative through the cast.
                int hashCode = (int) ID;
                hashCode = (hashCode*397) ^ (int) InputCommand;
                hashCode = (hashCode*397) ^ IsEnabled.GetHashCode();
                return hashCode;
            }
        }

        #endregion

        #region ClonableProperty Implementation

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
