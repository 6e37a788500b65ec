/*
 * Holds the full matrix capture settings and the context group setups of a total focusing method
 * technology. The constructor creates both lists empty. Equals compares both lists in order with
 * each element type's default equality, and the hash combines the two list counts.
 */
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R34.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureTechnologySetup : System.IEquatable<FullMatrixCaptureTechnologySetup>
    {
        public List<FullMatrixCaptureSettingsSetup> SettingsSetups;
        public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

        public FullMatrixCaptureTechnologySetup()
        {
            // Equals calls SequenceEqual on these lists, which throws if either list is later set
            // to null.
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

            // Element order matters, so the same settings in a different order make the setups
            // unequal.
            return SettingsSetups.SequenceEqual(other.SettingsSetups) &&
                ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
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
            // For example, 2 settings and 1 context group give (2 * 397) ^ 1 = 795. A null list
            // counts as 0.
            unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
        }
    }
}
