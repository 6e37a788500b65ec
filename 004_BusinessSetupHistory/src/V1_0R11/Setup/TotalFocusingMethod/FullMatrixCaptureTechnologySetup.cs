/*
 * Keeps the capture settings and the context groups in two lists that the constructor creates
 * empty. Two technology setups are compared by running SequenceEqual over each list, so elements
 * must match pairwise and in order through their own Equals. Equals(object) requires the exact
 * runtime type, and the hash combines only the two list counts, which equal setups always share.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R11.Setup.TotalFocusingMethod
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

        #region IEquatable implementation

        public bool Equals(FullMatrixCaptureTechnologySetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both comparisons run even when the first one fails. A null list on either side makes
            // SequenceEqual throw ArgumentNullException.
            var areTheSameSettings = SettingsSetups.SequenceEqual(other.SettingsSetups);
            var areTheSameGroups = ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);

            return areTheSameSettings && areTheSameGroups;
        }
        
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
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

        /// <summary>
        /// With 2 settings and 3 groups: (2*397)^3 = 794^3 = 793. A null list counts as 0.
        /// </summary>
        public override int GetHashCode() => unchecked(((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count));
        #endregion
    }
}
