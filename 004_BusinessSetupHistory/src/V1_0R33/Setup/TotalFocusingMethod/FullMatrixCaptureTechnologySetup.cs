/*
 * Groups the full matrix capture settings with the total focusing method context groups, and
 * compares both lists in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R33.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureTechnologySetup : IEquatable<FullMatrixCaptureTechnologySetup>
    {
        public List<FullMatrixCaptureSettingsSetup> SettingsSetups;

        public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

        /// <summary>
        /// Both lists start empty, so Equals can call SequenceEqual on a newly built instance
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
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Elements are compared in list order through their own Equals, so the same settings
            // in a different order are unequal.
            return SettingsSetups.SequenceEqual(other.SettingsSetups) && ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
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

            return Equals((FullMatrixCaptureTechnologySetup)obj);
        }

        public override int GetHashCode()
        {
            // Hashes only the list lengths. For example, three settings and one context group give
            // (3*397)^1 = 1190.
            unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
        }
    }
}
