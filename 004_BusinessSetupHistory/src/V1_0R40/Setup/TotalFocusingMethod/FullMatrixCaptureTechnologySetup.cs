/*
 * Groups the full-matrix-capture settings and the total-focusing-method context groups into one
 * setup, and compares two setups by both lists in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
 

namespace BusinessSetupHistory.V1_0R40.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureTechnologySetup : IEquatable<FullMatrixCaptureTechnologySetup>
    {
        public List<FullMatrixCaptureSettingsSetup> SettingsSetups;
        public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;
        
        /// <summary>
        /// Both lists start empty rather than null, and the SequenceEqual calls in Equals rely on
        /// that.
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

            // SequenceEqual pairs items by position and compares them with each element type's
            // Equals, so lists that differ in length or order are unequal.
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

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureTechnologySetup)obj);
        }

        public override int GetHashCode()
        {
            // Only the list counts are hashed, and equal setups always share them. With 2 settings
            // and 3 groups the hash is (2 * 397) ^ 3 = 794 ^ 3 = 793.
            unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
        }
    }
}
