using ModelSetupHistory.V1_0R10.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R10.Setup
{
    /// <summary>
    /// Container for digital input setups.
    /// Contains the source and the followed command of a digital input setup.
    /// </summary>
    public class DigitalInputSetup : IEquatable<DigitalInputSetup>
    {
        /// <summary>
        /// ID of the digital input.
        /// </summary>
        public uint ID;

        /// <summary>
        /// Input command that has to be applied when the digital input is triggered.
        /// </summary>
        public DigitalInputCommand InputCommand;

        /// <summary>
        /// Flag indicating whether the digital input is enabled or not.
        /// </summary>
        public bool IsEnabled;


        /// <summary>
        /// Tests whether the given setup matches this one.
        /// </summary>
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

            // The ID, the command and the enabled flag must all match. Two inputs that differ only
            // by ID are different setups.
            return ID == other.ID &&
                   InputCommand == other.InputCommand &&
                   IsEnabled == other.IsEnabled;
        }

        /// <summary>
        /// Tests whether the given setup matches this one.
        /// </summary>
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

            // The runtime types must be identical, so a derived type never matches here.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((DigitalInputSetup)obj);
        }

        /// <summary>
        /// Computes the hash code for this setup.
        /// </summary>
        /// <remarks>
        /// You can use this function for inserting setups in a collection such as a hash table.
        /// </remarks>
        public override int GetHashCode()
        {
            unchecked
            {
                // Worked example: ID 2, a command whose value is 3, and enabled give 2, then 793,
                // then 314820. IDs above int.MaxValue hash as negative numbers.
                var hashCode = (int)ID;
                hashCode = (hashCode * 397) ^ (int)InputCommand;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Performs a deep copy of this setup.
        /// </summary>
        public DigitalInputSetup Clone()
        {
            // All fields are value types, so this copy shares nothing with the original.
            return new DigitalInputSetup
            {
                ID = ID,
                InputCommand = InputCommand,
                IsEnabled = IsEnabled
            };
        }
    }
}
