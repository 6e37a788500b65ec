/*
 * Groups the acquisition settings and the reconstruction context groups of a full matrix capture,
 * and compares two such setups element by element in list order. The constructor starts both lists
 * empty so that Equals can pass them straight to SequenceEqual. Each element pair is compared
 * through its own Equals, which matches on identifier and, for most numeric fields, within a
 * tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R2.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Paramètres de la technologie "Full Matrix Capture" appliqué à l'acquisition du présent contrôle.
    /// </summary>
    public class FullMatrixCaptureTechnologySetup : IEquatable<FullMatrixCaptureTechnologySetup>
    {
        /// <summary>
        /// Paramètres d'inspection.
        /// </summary>
        public List<FullMatrixCaptureSettingsSetup> SettingsSetups;

        /// <summary>
        /// Contextes d'inspection.
        /// </summary>
        public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

        /// <summary>
        /// .ctor
        /// </summary>
        public FullMatrixCaptureTechnologySetup()
        {
            // Both lists start empty rather than null because Equals hands them to SequenceEqual,
            // which throws on a null sequence.
            SettingsSetups = new List<FullMatrixCaptureSettingsSetup>();
            ContextGroupSetups = new List<TotalFocusingMethodContextGroupSetups>();
        }

        /// <inheritdoc />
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

            return SettingsSetups.SequenceEqual(other.SettingsSetups) && ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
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

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureTechnologySetup) obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Only the two list counts are hashed, so setups that Equals accepts, which must have
            // equal lengths, get equal hashes. For example, counts 2 and 3 give (2*397)^3 = 794^3
            // = 793.
            unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
        }
    }
}
