/*
 * Groups full matrix capture settings and TFM context groups, and compares two such groups list by
 * list, in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R19.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Contain all  FullMatrixCapture setups for TFM.
    /// </summary>
    public class FullMatrixCaptureTechnologySetup : IEquatable<FullMatrixCaptureTechnologySetup>
    {
        public List<FullMatrixCaptureSettingsSetup> SettingsSetups;
        public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

        /// <summary>
        /// The constructor starts both lists empty, so Equals and GetHashCode can read them right
        /// away.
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

            // Both lists are compared element by element in order through each element's Equals; a
            // reordered list or a different count makes the setups unequal.
            return SettingsSetups.SequenceEqual(other.SettingsSetups) && ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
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
            // The hash uses only the list counts, so it agrees with the element-wise Equals; for 2
            // settings and 3 groups it is (2 * 397) ^ 3 = 793.
            unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
        }
    }
}
