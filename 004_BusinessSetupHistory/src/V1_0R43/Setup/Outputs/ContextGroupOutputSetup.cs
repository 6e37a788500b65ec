/*
 * Holds a group of output contexts with an ID and a wedge delay. New and copied contexts are
 * appended with an ID one above the last entry's, starting at 0 for an empty list. AssignFrom
 * rebuilds the list from another group through the virtual factory methods, so a subclass controls
 * which context type is created. Equality compares the contexts in order and then the scalars.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R43.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
        public uint ID;
        public double WedgeDelay;

        public uint AddDefaultContext()
        {
            var contextSetup = NewContextOutputSetup();

            // On an empty list LastOrDefault gives null, the lifted + 1 stays null and ?? gives 0.
            // With a last ID of 4 the new ID is 5. The ID follows the last entry, not the largest
            // ID.
            contextSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(contextSetup);

            return contextSetup.ID;
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var contextCopy = CreateCopyContextOutputSetup(contextSetup);
            contextCopy.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(contextCopy);
        }

        /// <summary>
        /// Copies go through AddCopyOf, so contexts are renumbered 0, 1, 2 in source order instead
        /// of keeping the source IDs.
        /// </summary>
        public virtual void AssignFrom(ContextGroupOutputSetup groupOutputSetup)
        {
            ID = groupOutputSetup.ID;
            WedgeDelay = groupOutputSetup.WedgeDelay;
            ContextOutputSetups.Clear();

            foreach (var contextOutputSetup in groupOutputSetup.ContextOutputSetups)
                AddCopyOf(contextOutputSetup);
        }

        protected virtual ContextOutputSetup NewContextOutputSetup()
        {
            return new ContextOutputSetup();
        }

        protected virtual ContextOutputSetup CreateCopyContextOutputSetup(ContextOutputSetup other)
        {
            return new ContextOutputSetup(other);
        }

        public bool Equals(ContextGroupOutputSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Order matters here, and each context comparison includes that context's ID and
            // gates.
            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups)) return false;

            return ID == other.ID
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextGroupOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
