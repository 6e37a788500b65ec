using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R6.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Represents the FullMatrixCapture Setup
    /// </summary>
    public class FullMatrixCaptureTechnologySetup : IEquatable<FullMatrixCaptureTechnologySetup>
    {

        /// <summary>
        /// Collection of FMC parameters
        /// </summary>
        public List<FullMatrixCaptureSettingsSetup> SettingsSetups;
        /// <summary>
        /// Collection of FMC timming context setups.
        /// Used to compute raw and real transmision and reception times
        /// </summary>
        public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

        /// <summary>
        /// Constructor
        /// </summary>
        public FullMatrixCaptureTechnologySetup()
        {
            // Both lists start empty because Equals calls SequenceEqual on them, and SequenceEqual
            // throws ArgumentNullException on a null list.
            this.SettingsSetups = new List<FullMatrixCaptureSettingsSetup>();
            this.ContextGroupSetups = new List<TotalFocusingMethodContextGroupSetups>();
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public bool Equals(FullMatrixCaptureTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both collections must match element by element in the same order, each element
            // through its own IEquatable Equals. Two setups with empty collections compare equal.
            return this.SettingsSetups.SequenceEqual(other.SettingsSetups) &&
                   this.ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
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
            // Only an exact FullMatrixCaptureTechnologySetup can compare equal; a derived instance
            // is rejected.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((FullMatrixCaptureTechnologySetup)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="FullMatrixCaptureTechnologySetup"/>.</returns>
        public override int GetHashCode()
        {
            unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
        }
    }
}
