/*
 * Stores one digital input's ID, its assigned command and its enabled flag. Equality, the hash and
 * the copy all work over these same three fields.
 */
using System;
using ModelSetupHistory.V1_0R7.Setup.Enums;

namespace ModelSetupHistory.V1_0R7.Setup
{
    public class DigitalInputSetup : IEquatable<DigitalInputSetup>
    {
        #region Members

        public uint ID;
        public DigitalInputCommand InputCommand;
        public bool IsEnabled;

        #endregion Members

        #region Operators

        public bool Equals(DigitalInputSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            return ID == other.ID && InputCommand == other.InputCommand && IsEnabled == other.IsEnabled;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // The runtime types must match exactly, so a derived type never compares equal through
            // this overload.
            if (obj.GetType() != GetType()) { return false; }
            return Equals((DigitalInputSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Inside unchecked, casting the uint ID wraps values above int.MaxValue, so
                // 4294967295 becomes -1. Example: ID 2, a command whose numeric value is 0 and
                // enabled true give 794, then 315218 XOR 1, which is 315219.
                var hashCode = (int)ID;
                hashCode = (hashCode * 397) ^ (int)InputCommand;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                return hashCode;
            }
        }

        #endregion Operators

        #region Methods

        public DigitalInputSetup Clone()
        {
            return new DigitalInputSetup
            {
                ID = ID,
                InputCommand = InputCommand,
                IsEnabled = IsEnabled
            };
        }

        #endregion Methods
    }
}
