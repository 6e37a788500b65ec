/*
 * Groups full matrix capture settings and TFM context groups into two lists and compares both in
 * order, element by element, through each element type's own equality. The constructor fills both
 * lists, so Equals and the hash can use them straight away. The hash mixes the two counts, which
 * sequence-equal objects share.
 */
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R28.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureTechnologySetup : System.IEquatable<FullMatrixCaptureTechnologySetup>
    {
        public List<FullMatrixCaptureSettingsSetup> SettingsSetups;

        public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

        /// <summary>
        /// Both lists start empty. SequenceEqual in Equals throws ArgumentNullException if either
        /// side's list is later set to null.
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

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureTechnologySetup)obj);
        }

        public override int GetHashCode()
        {
            // Three settings and two groups give (3 * 397) ^ 2 = 1191 ^ 2 = 1189.
            unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
        }
    }
}
