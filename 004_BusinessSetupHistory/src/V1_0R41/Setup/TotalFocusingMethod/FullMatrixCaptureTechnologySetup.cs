/*
 * Holds the full matrix capture settings and the context groups of a total focusing method
 * technology, both starting as empty lists. Two technologies are compared list by list, in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R41.Setup.TotalFocusingMethod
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

            if (this == other)
            {
                return true;
            }

            // SequenceEqual throws on a null list, so both lists must be set on both sides, unlike
            // GetHashCode, which counts a null list as zero.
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

            return Equals((FullMatrixCaptureTechnologySetup) obj);
        }

        public override int GetHashCode()
        {
            // Equal objects have lists of the same lengths, so hashing only the counts keeps equal
            // objects on equal hashes. With 3 settings and 2 groups, the hash is 3 * 397 = 1191,
            // then 1191 XOR 2 = 1189.
            unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
        }
    }
}
