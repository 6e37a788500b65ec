/*
 * Keeps a group of output contexts, with a group ID and a wedge delay, and numbers the contexts as
 * they are added. New contexts come from two virtual factories, so a derived group can supply
 * derived context types. AssignFrom rebuilds this group from another one by copying each context
 * through AddCopyOf. Equality needs the contexts in the same order, then the same ID and a wedge
 * delay within tolerance.
 */
using BaseUtil.Net.Math;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R42.Setup.Outputs
{
    public class ContextGroupOutputSetup : System.IEquatable<ContextGroupOutputSetup>
    {
        public uint ID;
        public double WedgeDelay;
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();

        /// <summary>
        /// Returns the new ID. An empty list gives 0; if the last context has ID 4, the new one
        /// gets 5. The sum is a uint, so uint.MaxValue + 1 wraps to 0.
        /// </summary>
        public uint AddDefaultContext()
        {
            var newContextSetup = NewContextOutputSetup();
            newContextSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(newContextSetup);
            return newContextSetup.ID;
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            ContextOutputSetup newContext = CreateCopyContextOutputSetup(contextSetup);
            // The copy does not keep the source's ID. Its ID is one more than the ID of the last
            // entry in the list (not the largest one), or 0 when the list is empty.
            newContext.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(newContext);
        }
        public virtual void AssignFrom(ContextGroupOutputSetup groupOutputSetup)
        {
            ID = groupOutputSetup.ID;
            WedgeDelay = groupOutputSetup.WedgeDelay;

            // Clearing first means the copied contexts are numbered from 0 upward: source contexts
            // with IDs 3 and 7 arrive here as 0 and 1. The source group must not be null.
            ContextOutputSetups.Clear();
            foreach (var context in groupOutputSetup.ContextOutputSetups)
            {
                AddCopyOf(context);
            }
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
            if (other == null) { return false; }
            if (this == other) { return true; }

            // Contexts are compared pairwise in order, so a different count or order fails before
            // the ID and the delay are checked.
            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups)) { return false; }

            return ID == other.ID &&
                   WedgeDelay.AreApproximatelyEqual(other.WedgeDelay);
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
