/*
 * Groups every full-matrix-capture setting with the total-focusing context groups built on them.
 * Two such groups are compared list by list, in order.
 */
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R17.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureTechnologySetup : System.IEquatable<FullMatrixCaptureTechnologySetup>
    {
        public List<FullMatrixCaptureSettingsSetup> SettingsSetups;
        public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

        /// <summary>
        /// Both lists are created here, so Equals can call SequenceEqual without null checks unless
        /// a caller assigns null later.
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

            // Each element is compared through its own type's Equals, so a settings list holding
            // the same items in another order is unequal.
            return
                SettingsSetups.SequenceEqual(other.SettingsSetups)
                && ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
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
            // Only the two counts are hashed. For example, 2 settings and 3 groups give (2 * 397)
            // ^ 3 = 793. Equal objects have equal counts, so the hash agrees with Equals, and
            // unchecked lets the product wrap on overflow.
            unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
        }
    }
}
