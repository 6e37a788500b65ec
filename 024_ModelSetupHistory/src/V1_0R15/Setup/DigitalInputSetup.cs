using System;
using ModelSetupHistory.V1_0R15.Setup.Enums;

namespace ModelSetupHistory.V1_0R15.Setup
{
    /// <summary>
    /// One digital input: its ID, the command assigned to it, and whether it is active.
    /// </summary>
    public class DigitalInputSetup : IEquatable<DigitalInputSetup>
    {
        /// <summary>Unique identifier of the digital input.</summary>
        public uint ID;

        public DigitalInputCommand InputCommand;

        public bool IsEnabled;

        #region IEquatable

        /// <summary>
        /// Determines whether the specified <see cref="DigitalInputSetup" /> is equal to the current <see
        /// cref="DigitalInputSetup" />.
        /// </summary>
        /// <param name="other">The other digital input to check for equality.</param>
        /// <returns><c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.</returns>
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

            // ID, command and enabled state all take part. Two inputs with the same ID but
            // different commands are unequal.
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

            // An exact runtime type match is required, so a derived instance never equals a base
            // one.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((DigitalInputSetup)obj);
        }

        /// <summary>
        /// Returns a hash code for this object
        /// </summary>
        /// <returns>The hash code for the current object</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // The uint ID and the enum are cast to int bit for bit. For example, an ID of
                // 4294967295 hashes as -1. unchecked lets the multiplications wrap.
                var hashCode = (int)ID;
                hashCode = (hashCode * 397) ^ (int)InputCommand;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                return hashCode;
            }
        }
        #endregion

        /// <summary>
        /// Creates a deep copy of this instance.
        /// </summary>
        /// <returns>Deep copy of this instance</returns>
        public DigitalInputSetup Clone()
        {
            return new DigitalInputSetup
            {
                ID = ID, InputCommand = InputCommand,
                IsEnabled = IsEnabled
            };
        }
    }
}
