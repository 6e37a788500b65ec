/*
 * Groups the full matrix capture settings with the context groups, and compares two such
 * groupings. The constructor starts both lists empty. Equals then requires equal settings and
 * equal context groups in the same order, each element compared by its own Equals. Equals(object)
 * also demands the exact runtime type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R30.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureTechnologySetup : IEquatable<FullMatrixCaptureTechnologySetup>
    {
        #region Public Fields

        public List<FullMatrixCaptureSettingsSetup> SettingsSetups;

        public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

        #endregion Public Fields

        #region Constructors

        public FullMatrixCaptureTechnologySetup()
        {
            // The fields are public and can be reassigned later, but Equals depends on the
            // non-null lists set here.
            SettingsSetups = new List<FullMatrixCaptureSettingsSetup>();
            ContextGroupSetups = new List<TotalFocusingMethodContextGroupSetups>();
        }

        #endregion Constructors

        #region Public Methods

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

            // Both lists must be non-null on each side, because SequenceEqual throws
            // ArgumentNullException on a null source or second sequence.
            return SettingsSetups.SequenceEqual(other.SettingsSetups)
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

            return Equals((FullMatrixCaptureTechnologySetup) obj);
        }

        public override int GetHashCode()
        {
            // Equal setups have lists of equal length, so hashing the counts stays consistent. For
            // example, 2 settings and 1 group give 2 * 397 = 794, and 794 ^ 1 = 795.
            unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
        }

        #endregion
    }
}
