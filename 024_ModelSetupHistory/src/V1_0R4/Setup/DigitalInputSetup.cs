using System;
using ModelSetupHistory.V1_0R4.Setup.Enums;

namespace ModelSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// DigitalInputSetup representation.
    /// </summary>
    public class DigitalInputSetup : IEquatable<DigitalInputSetup>
    {
        /// <summary>
        /// Identifier of the associated digital input.
        /// </summary>
        public uint ID;

        /// <summary>
        /// Command of the Digital Input.
        /// </summary>
        public DigitalInputCommand InputCommand;

        /// <summary>
        /// Indicates if the digital input is active or not.
        /// </summary>
        public bool IsEnabled;

        #region IEquatable

        /// <summary>
        /// Determines whether the specified object is equal to the current object, using all serialized parameters.
        /// </summary>
        public bool Equals(DigitalInputSetup other)
        {
            // A null argument is never equal.
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            return ID == other.ID
                   && InputCommand == other.InputCommand
                   && IsEnabled == other.IsEnabled;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object, using all serialized parameters.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // Requires the exact runtime type, so a derived instance never equals a base one.
            if (obj.GetType() != GetType()) { return false; }
            return Equals((DigitalInputSetup)obj);
        }

        /// <summary>
        /// Hash Code Calculation, using all serialized parameters.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // Wraps on overflow. For example, ID 1, a command with numeric value 2 and
                // IsEnabled true give ((1 * 397) ^ 2) * 397 ^ 1 = 158402.
                var hashCode = (int)ID;
                // Uses the enum's numeric value, so renumbering DigitalInputCommand changes the
                // hash.
                hashCode = (hashCode * 397) ^ (int)InputCommand;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Method to get a deep copy of the object.
        /// </summary>
        public DigitalInputSetup Clone()
        {
            // All fields are value types, so this copy is independent.
            return new DigitalInputSetup
            {
                ID = ID,
                InputCommand = InputCommand,
                IsEnabled = IsEnabled
            };
        }
    }
    #endregion
}
