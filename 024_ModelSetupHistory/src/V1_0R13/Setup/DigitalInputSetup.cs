/*
 * Describes one digital input by ID, assigned command and enable flag, with value equality, a hash
 * built from the same three fields, and a copy method.
 */
using System;
using ModelSetupHistory.V1_0R13.Setup.Enums;

namespace ModelSetupHistory.V1_0R13.Setup
{
    /// <summary>
    /// Describes the calculated data of digital inputs.
    /// </summary>
    public class DigitalInputSetup : IEquatable<DigitalInputSetup>
    {
        public uint ID;
        public DigitalInputCommand InputCommand;
        public bool IsEnabled;
        #region Equality members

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

            // All three fields must match exactly.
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

            // Exact type match is required, so a derived instance never equals a base one.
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
                // Example with ID 3, command value 2 and enabled: 3*397 = 1191, 1191^2 = 1189,
                // 1189*397 = 472033, and 472033^1 = 472032.
                var hashCode = (int)ID;
                hashCode = (hashCode * 397) ^ (int)InputCommand;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Field-by-field copy into a new instance.
        /// </summary>
        public DigitalInputSetup Clone()
        {
            return new DigitalInputSetup
            {
                ID = ID,
                InputCommand = InputCommand,
                IsEnabled = IsEnabled,
            };
        }

        #endregion
    }
}
