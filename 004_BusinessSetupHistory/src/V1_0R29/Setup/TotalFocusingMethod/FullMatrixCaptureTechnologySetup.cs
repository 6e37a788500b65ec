/*
 * Groups a list of full matrix capture settings with a list of context group setups. Both lists
 * are compared in order and hashed element by element.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R29.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureTechnologySetup : IEquatable<FullMatrixCaptureTechnologySetup>
    {
        public List<FullMatrixCaptureSettingsSetup> SettingsSetups;
        public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

        /// <summary>
        /// Both lists start empty, so Equals can call SequenceEqual on a freshly built instance
        /// without null checks.
        /// </summary>
        public FullMatrixCaptureTechnologySetup()
        {
            SettingsSetups = new List<FullMatrixCaptureSettingsSetup>();
            ContextGroupSetups = new List<TotalFocusingMethodContextGroupSetups>();
        }

        public bool Equals(FullMatrixCaptureTechnologySetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Lists are compared in order using each element's Equals; for settings, that is
            // FullMatrixCaptureSettingsSetup.Equals.
            return SettingsSetups.SequenceEqual(other.SettingsSetups) 
                   && ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (obj.GetType() != GetType())
                return false;

            return Equals((FullMatrixCaptureTechnologySetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash starts at 17 and folds in each element as hash * 31 + element hash.
                // Example: one settings setup with Identifier 5 and no context groups gives 17 *
                // 31 + 5 = 532.
                int hash = 17;
                if (SettingsSetups != null)
                    foreach (var settingsSetup in SettingsSetups)
                        hash = hash * 31 + (settingsSetup == null ? 0 : settingsSetup.GetHashCode());
                if (ContextGroupSetups != null)
                    foreach (var contextGroupSetup in ContextGroupSetups)
                        hash = hash * 31 + (contextGroupSetup == null ? 0 : contextGroupSetup.GetHashCode());
                return hash;
            }
        }
    }
}
