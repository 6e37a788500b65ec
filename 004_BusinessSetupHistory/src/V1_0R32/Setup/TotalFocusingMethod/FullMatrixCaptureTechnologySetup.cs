/*
 * Groups the full matrix capture settings with the context group setups, and compares and hashes
 * both lists in order. The hash walks both lists so that reordering entries or moving one from a
 * list to the other changes the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R32.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureTechnologySetup : IEquatable<FullMatrixCaptureTechnologySetup>
    {
        public List<FullMatrixCaptureSettingsSetup> SettingsSetups;
        public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

        /// <summary>
        /// Both lists start empty, so a new instance never has a null list. An empty list and a
        /// populated one compare as unequal.
        /// </summary>
        public FullMatrixCaptureTechnologySetup()
        {
            SettingsSetups = new List<FullMatrixCaptureSettingsSetup>();
            ContextGroupSetups = new List<TotalFocusingMethodContextGroupSetups>();
        }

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

            // The lists are compared in order, using each element's own equality.
            return SettingsSetups.SequenceEqual(other.SettingsSetups) &&
                   ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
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
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((FullMatrixCaptureTechnologySetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash starts at 17 and multiplies by 31 before adding each element's hash. A
                // null element adds 0. For example, two empty lists give 17 * 31 = 527, and a
                // single settings entry with identifier 5 and no groups gives (17 * 31 + 5) * 31 =
                // 16492.
                int hash = 17;
                if (SettingsSetups != null)
                {
                    foreach (var settingsSetup in SettingsSetups)
                    {
                        hash = hash * 31 + (settingsSetup == null ? 0 : settingsSetup.GetHashCode());
                    }
                }
                // This extra multiplication separates the two lists, so the same element hash
                // gives a different result in the settings list than in the context group list.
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
