/*
 * Collects the capture settings and context groups of one full matrix capture technology, and
 * treats two instances as equal when both lists match element by element in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R0.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureTechnologySetup : IEquatable<FullMatrixCaptureTechnologySetup>
    {
        public List<FullMatrixCaptureSettingsSetup> SettingsSetups;
        public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

        /// <summary>
        /// Both lists start empty, since Equals calls SequenceEqual on them and that throws
        /// ArgumentNullException on a null list.
        /// </summary>
        public FullMatrixCaptureTechnologySetup()
        {
            SettingsSetups = new List<FullMatrixCaptureSettingsSetup>();
            ContextGroupSetups = new List<TotalFocusingMethodContextGroupSetups>();
        }

        public bool Equals(FullMatrixCaptureTechnologySetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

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

        /// <summary>
        /// Unlike Equals, the hash tolerates null lists, counting them as zero; for example 2
        /// settings and 1 group give (2 * 397) ^ 1 = 795.
        /// </summary>
        public override int GetHashCode() => unchecked(((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count));
    }
}
