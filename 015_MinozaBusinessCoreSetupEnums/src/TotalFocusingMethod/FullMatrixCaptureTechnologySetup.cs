using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Minoza.BusinessCore.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Represents the technology setup configuration for a Total focusing method setup.
    /// </summary>
    public class FullMatrixCaptureTechnologySetup : IEquatable<FullMatrixCaptureTechnologySetup>
    {
        public List<FullMatrixCaptureSettingsSetup> SettingsSetups;
        public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

        /// <summary>
        /// Default constructor
        /// </summary>
        public FullMatrixCaptureTechnologySetup()
        {
            // Both lists start empty, so two fresh instances compare equal instead of
            // SequenceEqual throwing on null.
            SettingsSetups = new List<FullMatrixCaptureSettingsSetup>();
            ContextGroupSetups = new List<TotalFocusingMethodContextGroupSetups>();
        }

        /// <summary>
        /// Compares 2 FullMatrixCaptureTechnologySetup objects.
        /// </summary>
        /// <param name="other"> FullMatrixCaptureTechnologySetup object that has to be compared to.</param>
        /// <returns> Return if the 2 FullMatrixCaptureTechnologySetup objects are identicals.</returns>
        public bool Equals(FullMatrixCaptureTechnologySetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Both lists must match in order, using each item's own Equals.
            return SettingsSetups.SequenceEqual(other.SettingsSetups)
                && ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
        }

        /// <summary>
        /// Override of the virtual method Equals(Object).
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // This exact type check rejects subclass instances.
            if (obj.GetType() != this.GetType()) { return false; }

            return Equals((FullMatrixCaptureTechnologySetup)obj);
        }

        /// <summary>
        /// Override of the virtual method GetHashCode.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                if (SettingsSetups != null)
                {
                    foreach (var settingsSetup in SettingsSetups)
                    {
                        hash = hash * 31 + (settingsSetup == null ? 0 : settingsSetup.GetHashCode());
                    }
                }
                hash = hash * 31;
                if (ContextGroupSetups != null)
                {
                    foreach (var contextGroupSetup in ContextGroupSetups)
                    {
                        hash = hash * 31 + (contextGroupSetup == null ? 0 : contextGroupSetup.GetHashCode());
                    }
                }
                return hash;
            }
        }
    }
}
