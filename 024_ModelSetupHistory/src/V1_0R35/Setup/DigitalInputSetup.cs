/*
 * Holds one digital input's ID, command and enabled flag, with value equality, a matching hash and
 * a copy of all three fields.
 */
using System;
using ModelSetupHistory.V1_0R35.Setup.Enums;
namespace ModelSetupHistory.V1_0R35.Setup
{
    public class DigitalInputSetup : IEquatable<DigitalInputSetup>
    {
        public uint ID;
        public DigitalInputCommand InputCommand;
        public Boolean IsEnabled;

        #region IEquatable<DigitalInputSetup> Members
        public bool Equals(DigitalInputSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return ID == other.ID && InputCommand == other.InputCommand && IsEnabled == other.IsEnabled;
        }
        #endregion

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type check means a derived-type instance never equals this one.
            if (obj.GetType() != GetType()) return false;
            return Equals((DigitalInputSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // An ID above int.MaxValue wraps to a negative value in the unchecked cast. For
                // example, with ID 2, command value 3 and IsEnabled true: (2 * 397) ^ 3 = 793,
                // then (793 * 397) ^ 1 = 314820.
                int hashCode = (int)ID;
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
