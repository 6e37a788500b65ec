/*
 * Groups the full-matrix-capture settings blocks with the TFM context groups, and compares two
 * instances list by list. The constructor creates both lists. Equals compares them in order, each
 * element through its own typed Equals.
 */
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R3.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureTechnologySetup : System.IEquatable<FullMatrixCaptureTechnologySetup>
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
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return SettingsSetups.SequenceEqual(other.SettingsSetups) && ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((FullMatrixCaptureTechnologySetup)obj);
        }

        /// <summary>
        /// Equal sequences have equal lengths, so hashing the counts keeps equal objects on equal
        /// hashes. For example, 2 settings and 1 group give (2 * 397) ^ 1 = 795.
        /// </summary>
        public override int GetHashCode() { unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); } }
    }
}
