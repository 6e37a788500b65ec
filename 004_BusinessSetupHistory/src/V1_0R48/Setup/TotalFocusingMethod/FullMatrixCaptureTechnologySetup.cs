using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Top-level TFM record: the settings backups, plus the context groups that point to them by
    /// identifier.
    /// </summary>
    public class FullMatrixCaptureTechnologySetup : IEquatable<FullMatrixCaptureTechnologySetup>
    {
        /// <summary>
        /// The full matrix capture settings used for TFM:
        /// The full matrix capture settings backups,
        /// or null if TFM was not being used at the time
        /// of the configuration backup.
        /// </summary>
        public List<FullMatrixCaptureSettingsSetup> SettingsSetups;

        /// <summary>
        /// TFM context group setups
        /// </summary>
        public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

        public FullMatrixCaptureTechnologySetup()
        {
            // The lists start empty rather than null because Equals passes them to SequenceEqual.
            // A null list there throws.
            SettingsSetups = new List<FullMatrixCaptureSettingsSetup>();
            ContextGroupSetups = new List<TotalFocusingMethodContextGroupSetups>();
        }

        public bool Equals(FullMatrixCaptureTechnologySetup other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Both lists are compared in order, element by element, using each element's Equals.
            return SettingsSetups.SequenceEqual(other.SettingsSetups) &&
                   ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((FullMatrixCaptureTechnologySetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
        }
    }
}
