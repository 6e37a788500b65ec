/*
 * Holds a list of full matrix capture settings and a list of context groups, which the constructor
 * creates empty, and compares two instances by comparing both lists in order. The hash combines
 * the two list counts, and SequenceEqual forces those counts to match for equal objects. With 2
 * settings and 3 groups the hash is (2 * 397) ^ 3 = 793.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R43.Setup.TotalFocusingMethod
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
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Each element pair goes through its type's Equals, so element order matters and both
            // lists must be non-null on both sides.
            return SettingsSetups.SequenceEqual(other.SettingsSetups)
                && ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;

            return Equals((FullMatrixCaptureTechnologySetup) obj);
        }

        /// <summary>
        /// The hash is built from the counts of the two lists.
        /// </summary>
        public override int GetHashCode() => unchecked(((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count));
    }
}
