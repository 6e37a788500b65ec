/*
 * Groups the capture settings with the total focusing method context groups. Both are ordered
 * lists that the constructor creates empty. Equality requires both lists to match element by
 * element in order, and the object override also requires the same runtime type.
 */
namespace BusinessSetupHistory.V1_0R46.Setup.TotalFocusingMethod
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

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
                return true;
            }

            // Element order matters. If either list on either side is null, SequenceEqual throws.
            return SettingsSetups.SequenceEqual(other.SettingsSetups) &&
                   ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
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
            // Uses the two counts, which sequence-equal lists always share. Example: 3 settings
            // and 1 group give (3*397)^1 = 1191^1 = 1190.
            unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
        }
    }
}
