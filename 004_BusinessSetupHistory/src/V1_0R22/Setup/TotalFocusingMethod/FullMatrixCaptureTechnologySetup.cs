/*
 * Groups the full matrix capture settings with the total focusing context groups. Equality
 * requires both lists to match in length, order and element values, and the hash is built from the
 * two list counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R22.Setup.TotalFocusingMethod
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
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both lists must be non-null on both sides, because Enumerable.SequenceEqual throws
            // on a null argument; the constructor sets them.
            return
                SettingsSetups.SequenceEqual(other.SettingsSetups) &&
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

            return Equals((FullMatrixCaptureTechnologySetup)obj);
        }

        /// <summary>
        /// Equal setups have equal counts, so the hash stays consistent with Equals. For 2 settings
        /// and 3 groups it is (2*397)^3 = 794^3 = 793.
        /// </summary>
        public override int GetHashCode() { return unchecked(((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count)); }
    }
}
