/*
 * Groups the full matrix capture settings with the total focusing context groups, keeping each as
 * a list that the constructor creates empty. Two instances are equal when both lists match item by
 * item in order, with each item compared through its own typed Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R9.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureTechnologySetup : IEquatable<FullMatrixCaptureTechnologySetup>
    {
        public List<FullMatrixCaptureSettingsSetup> SettingsSetups;
        public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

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

            return SettingsSetups.SequenceEqual(other.SettingsSetups) && ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact runtime type check, so derived instances never match.
            if (obj.GetType() != GetType()) return false;
            return Equals((FullMatrixCaptureTechnologySetup) obj);
        }

        public override int GetHashCode()
        {
            // Only the two list counts are hashed, and equal instances always share them. For
            // example, 2 settings and 3 groups give 2*397 ^ 3 = 793. Null lists count as zero.
            unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
        }
    }
}
