/*
 * Keeps an ordered list of context output setups for one group, along with a group ID and a wedge
 * delay. New and copied contexts are numbered from the last entry's ID. Both are produced through
 * protected virtual factories, so a derived group can supply derived context types. AssignFrom
 * rebuilds the list from another group through the same copy path. Equality compares the contexts
 * in order first, then the ID and the wedge delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;


namespace BusinessSetupHistory.V1_0R41.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public uint ID;

        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
        public double WedgeDelay;

        /// <summary>
        /// Uses polymorphism to call the right function
        /// </summary>
        /// <returns>Returns the context ID</returns>
        public uint AddDefaultContext()
        {
            var newContext = NewContextOutputSetup();
            // The new ID is one past the ID of the last context, not the largest one, or 0 when
            // the list is empty. With IDs 0, 1 and 4, the next ID is 5.
            newContext.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(newContext);
            return newContext.ID;//we return it as a convenience
        }
        public void AddCopyOf(ContextOutputSetup contextSetup)
        {

            var newContext = CreateCopyContextOutputSetup(contextSetup);
            newContext.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(newContext);
        }

        /// <summary>
        /// Contexts are re-added through AddCopyOf, so they are renumbered 0, 1, 2 and onward in
        /// list order. If the source's IDs differ from that sequence, the rebuilt group does not
        /// compare equal to the source.
        /// </summary>
        public virtual void AssignFrom(ContextGroupOutputSetup groupOutputSetup)
        {
            ID = groupOutputSetup.ID;
            WedgeDelay = groupOutputSetup.WedgeDelay;
            ContextOutputSetups.Clear();
            foreach (var context in groupOutputSetup.ContextOutputSetups)
            {
                AddCopyOf(context);
            }
        }

        protected virtual ContextOutputSetup NewContextOutputSetup() { return new ContextOutputSetup(); }
        protected virtual ContextOutputSetup CreateCopyContextOutputSetup(ContextOutputSetup other) { return new ContextOutputSetup(other); }

        public bool Equals(ContextGroupOutputSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
            {
                return false;
            }

            return ID == other.ID
                && Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14);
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
