/*
 * Collects full matrix capture settings and context groups, and compares both lists pairwise in
 * order.
 */
using System.Collections.Generic;
using System.Linq;



namespace BusinessSetupHistory.V1_0R12.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureTechnologySetup: System.IEquatable<FullMatrixCaptureTechnologySetup>
    {
        public List<FullMatrixCaptureSettingsSetup> SettingsSetups;

        public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

        /// <summary>
        /// Both lists start empty, and Equals depends on this because it calls SequenceEqual on
        /// them without null checks.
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

            return SettingsSetups.SequenceEqual(other.SettingsSetups)
                   && ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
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
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((FullMatrixCaptureTechnologySetup)obj);
        }

        public override int GetHashCode()
        {
            // Only the list counts are hashed, so 3 settings and 1 group give (3 * 397) ^ 1 =
            // 1190.
            unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
        }
    }
}
