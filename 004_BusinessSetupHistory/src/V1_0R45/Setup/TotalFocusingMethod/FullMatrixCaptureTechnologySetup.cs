/*
 * Groups the full matrix capture settings entries with the TFM context groups of a setup. The
 * constructor starts both lists empty, and Equals compares them element by element in order
 * through each element type's own Equals. The hash uses only the two list counts, which equal
 * setups always share.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R45.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureTechnologySetup : IEquatable<FullMatrixCaptureTechnologySetup>
    {
        public FullMatrixCaptureTechnologySetup()
        {
            // Creating both lists here lets Equals and GetHashCode read them on a freshly built
            // instance; SequenceEqual in Equals needs them non-null.
            this.SettingsSetups = new List<FullMatrixCaptureSettingsSetup>();
            this.ContextGroupSetups = new List<TotalFocusingMethodContextGroupSetups>();
        }

        /// <summary>
        /// List of all the <see cref="FullMatrixCaptureSettingsSetup"/> in the setup.
        /// </summary>
        public List<FullMatrixCaptureSettingsSetup> SettingsSetups;

        /// <summary>
        /// List of all the <see cref="TotalFocusingMethodContextGroupSetups"/> in the setup.
        /// </summary>
        public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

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

            // Order matters: the same settings stored in another order make the two setups
            // unequal.
            return
                this.SettingsSetups.SequenceEqual(other.SettingsSetups)
                && this.ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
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

            // The exact type check rejects derived types, so a subclass instance never equals a
            // base instance.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureTechnologySetup)obj);
        }

        public override int GetHashCode()
        {
            // For 2 settings and 1 context group this gives (2 * 397) ^ 1 = 794 ^ 1 = 795; a null
            // list counts as 0.
            unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
        }
    }
}
