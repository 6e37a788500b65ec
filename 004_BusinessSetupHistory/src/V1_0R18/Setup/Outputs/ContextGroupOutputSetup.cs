/*
 * Holds a group of context output setups with a group ID and a wedge delay, and appends new
 * contexts with IDs one past the last one in the list. Contexts are created through two virtual
 * factory methods, so a subclass can supply its own ContextOutputSetup type for both the default
 * path and the copy path. Equality compares the contexts in order, then ID and WedgeDelay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R18.Setup.Outputs
{
	[Serializable]
	public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
	{
		public uint ID;
        public double WedgeDelay;

        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();

        public void AddDefaultContext()
        {
            var setup = NewContextOutputSetup();
            // The ID comes from the last list item, not from the largest ID. An empty list gives 0
            // through ??, and a list with IDs 0, 1, 2 gives 3.
            setup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(setup);
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            // The base factory builds a separate object with its own gate and element objects, so
            // later edits to the copy leave contextSetup untouched.
            var copyContext = CreateCopyContextOutputSetup(contextSetup);
            copyContext.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(copyContext);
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
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // SequenceEqual uses ContextOutputSetup's IEquatable Equals and depends on order: the
            // same contexts in another order make the groups unequal. It throws if either list is
            // null.
            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
            {
                return false;
            }

            return ID == other.ID &&
                   Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14);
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
