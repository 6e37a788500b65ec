/*
 * Groups full matrix capture settings with the total focusing method context groups built on them,
 * both lists starting empty. Equality is element by element and in order via SequenceEqual, which
 * calls each element's IEquatable Equals; Equals(object) also requires the exact same runtime
 * type, so a subclass instance never equals a base instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R27.Setup.TotalFocusingMethod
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
                // As the reference is the same, we already know the 2 objects are equal
                return true;
            }

            // SequenceEqual throws ArgumentNullException on a null list, so both instances must
            // keep their lists non-null.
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

            return Equals((FullMatrixCaptureTechnologySetup)obj);
        }

        public override int GetHashCode()
        {
            // Hashes only the list lengths, which equal objects share; for example 2 settings and
            // 1 group give (2*397)^1 = 795.
            unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
        }
    }
}
