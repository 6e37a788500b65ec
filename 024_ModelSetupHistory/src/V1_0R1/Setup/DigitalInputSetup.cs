using System;
using ModelSetupHistory.V1_0R1.Setup.Enums;

namespace ModelSetupHistory.V1_0R1.Setup
{
    /// <summary>
    /// Configuration of digital input.
    /// </summary>
    public class DigitalInputSetup: IEquatable<DigitalInputSetup>
    {
        /// <summary>
        /// digital input unique identifier [1]
        /// </summary>
        public uint ID;
        /// <summary>
        /// command assign to this digital input
        /// </summary>
        public DigitalInputCommand InputCommand;
        /// <summary>
        /// true if the digital input scan is enabled
        /// </summary>
        public bool IsEnabled;

        #region Implementation of IEquatable<DigitalInputSetup>

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(DigitalInputSetup other)
        {
            // A null argument is never equal.
            if (other == null)
            {
                return false;
            }

            // Same reference: equal without field checks.
            if (this == other)
            {
                return true;
            }

            return
                ID == other.ID &&
                InputCommand == other.InputCommand &&
                IsEnabled == other.IsEnabled;
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param><filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }

            // Exact type match, so a derived instance never equals a base one.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((DigitalInputSetup) obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            unchecked
            {
                // The hash uses the same three fields as Equals, so equal inputs hash alike.
                // Example: ID 1, command value 0, enabled: (397 ^ 0)*397 = 157609, and 157609 ^ 1
                // = 157608. The unchecked block lets IDs above int.MaxValue wrap to negative ints.
                return ((int) ID*397 ^ (int) InputCommand)*397 ^ IsEnabled.GetHashCode();
            }
        }

        #endregion

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public DigitalInputSetup Clone()
        {
            // All fields are value types, so the copy is independent.
            return new DigitalInputSetup
            {
                ID = ID,
                InputCommand = InputCommand,
                IsEnabled = IsEnabled
            };
        }
    }
}
