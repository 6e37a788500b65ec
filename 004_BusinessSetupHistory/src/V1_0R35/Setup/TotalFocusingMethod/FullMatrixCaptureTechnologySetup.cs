/*
 * Collects the full matrix capture settings and the total focusing method context groups. It
 * compares them as ordered lists and hashes them by the list sizes.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Math;
using System.Linq;

namespace BusinessSetupHistory.V1_0R35.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureTechnologySetup : IEquatable<FullMatrixCaptureTechnologySetup>
    {
        public List<FullMatrixCaptureSettingsSetup> SettingsSetups;
        public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

        public FullMatrixCaptureTechnologySetup()
        {
            // Equals calls SequenceEqual on both lists without a null check, so they must stay
            // non-null.
            SettingsSetups = new List<FullMatrixCaptureSettingsSetup>();
            ContextGroupSetups = new List<TotalFocusingMethodContextGroupSetups>();
        }

        public bool Equals(FullMatrixCaptureTechnologySetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Elements are compared in list order, each through its own equality.
            return SettingsSetups.SequenceEqual(other.SettingsSetups)
                   && ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            if (obj.GetType() != GetType()) { return false; }
            return Equals((FullMatrixCaptureTechnologySetup)obj);
        }

        public override int GetHashCode()
        {
            // Hashes the two list sizes: 3 settings and 2 groups give (3*397)^2 = 1189.
            unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
        }
    }
}
