/*
 * Groups full matrix capture settings with total focusing method context groups, and compares two
 * such pairs of lists by value, in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R5.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureTechnologySetup : IEquatable<FullMatrixCaptureTechnologySetup>
    {
        #region Descriptors
        public List<FullMatrixCaptureSettingsSetup> SettingsSetups;
        public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;
        #endregion

        #region Ctors
        /// <summary>
        /// The constructor starts both lists empty, so a new instance can be filled and compared at
        /// once.
        /// </summary>
        public FullMatrixCaptureTechnologySetup()
        {
            SettingsSetups = new List<FullMatrixCaptureSettingsSetup>();
            ContextGroupSetups = new List<TotalFocusingMethodContextGroupSetups>();
        }
        #endregion

        #region Public methods
        public bool Equals(FullMatrixCaptureTechnologySetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Each list must have the same count and pairwise-equal entries in the same order. A
            // null list on either side makes SequenceEqual throw ArgumentNullException.
            return SettingsSetups.SequenceEqual(other.SettingsSetups)
                   && ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (obj.GetType() != GetType())
                return false;

            return Equals((FullMatrixCaptureTechnologySetup)obj);
        }

        public override int GetHashCode()
        {
            // Equal lists have equal counts, so using the counts keeps the hash consistent with
            // Equals. Example: 3 settings and 2 groups give 3*397 ^ 2 = 1191 ^ 2 = 1189.
            unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
        }
        #endregion
    }
}
