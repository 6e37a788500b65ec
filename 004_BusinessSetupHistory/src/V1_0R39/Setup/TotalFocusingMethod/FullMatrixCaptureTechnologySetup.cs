using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R39.Setup.TotalFocusingMethod
{
    /// <summary>
    /// The technology setup for a full matrix capture 
    /// </summary>
    public class FullMatrixCaptureTechnologySetup : IEquatable<FullMatrixCaptureTechnologySetup>
    {
        /// <summary>
        /// The setup of the full matrix capture settings
        /// </summary>
        public List<FullMatrixCaptureSettingsSetup> SettingsSetups;

        /// <summary>
        /// The setup of the context group
        /// </summary>
        public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

        /// <summary>
        /// Standard constructor
        /// </summary>
        public FullMatrixCaptureTechnologySetup()
        {
            // Both lists start empty, so Equals can call SequenceEqual without null checks. The
            // public fields can still be set to null afterwards.
            SettingsSetups = new List<FullMatrixCaptureSettingsSetup>();
            ContextGroupSetups = new List<TotalFocusingMethodContextGroupSetups>();
        }

        #region IEquatable

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.</returns>
        public bool Equals(FullMatrixCaptureTechnologySetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Both lists are compared in order, element by element, through the element Equals
            // overrides. Reordering settings or groups makes two setups unequal.
            return SettingsSetups.SequenceEqual(other.SettingsSetups)
                && ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
        }

        public override Boolean Equals(Object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must match exactly before casting.
            if (obj.GetType() != this.GetType()) return false;

            return Equals((FullMatrixCaptureTechnologySetup)obj);
        }

        /// <summary>
        /// Service hash function.
        /// </summary>
        /// <returns>A hash code for the current object that is suited for indexing.</returns>
        public override int GetHashCode()
        {
            unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
        }
        #endregion
    }
}
