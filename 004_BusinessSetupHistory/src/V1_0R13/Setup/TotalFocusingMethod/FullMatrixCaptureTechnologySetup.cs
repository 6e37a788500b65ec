/*
 * Groups the full matrix capture settings and the total focusing method context groups of one
 * technology. Two instances are compared list by list in order, with each element checked through
 * its type's equality. The constructor starts both lists empty, and the object overload also
 * demands the exact same runtime type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R13.Setup.TotalFocusingMethod
{
    [Serializable]
    public class FullMatrixCaptureTechnologySetup : IEquatable<FullMatrixCaptureTechnologySetup>
    {
        public List<FullMatrixCaptureSettingsSetup> SettingsSetups;
        public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

        /// <summary>
        /// Setup for tests with not enough parameters.
        /// </summary>
        public FullMatrixCaptureTechnologySetup()
        {
            SettingsSetups = new List<FullMatrixCaptureSettingsSetup>();
            ContextGroupSetups = new List<TotalFocusingMethodContextGroupSetups>();
        }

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
            // Order matters here, unlike the sorted comparison in the mechanical setup. A list set
            // to null makes SequenceEqual throw ArgumentNullException.
            return SettingsSetups.SequenceEqual(other.SettingsSetups) &&
                   ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
        }

        /// <inheritdoc />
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
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((FullMatrixCaptureTechnologySetup) obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Equal instances have lists of equal length, so hashing the two counts stays
            // consistent with Equals. For example, 3 settings and 2 groups give 1191 ^ 2 = 1189.
            unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
        }
    }
}
