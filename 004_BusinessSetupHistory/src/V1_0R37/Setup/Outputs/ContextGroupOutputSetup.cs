/*
 * Holds a numbered list of context output setups with the group's ID and wedge delay. Each new
 * context, fresh or copied, gets the ID after the last one in the list, and AssignFrom rebuilds
 * the list from another group through those copies. Protected factory methods let a derived group
 * supply its own context type. Equality compares contexts in order, then ID and wedge delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R37.Setup.Outputs
{
    /// <summary>
    /// Used to represent a context group output setup, see <see cref="AssignFrom"/>.
    /// </summary>
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
        public uint ID;
        public double WedgeDelay;

        public uint AddDefaultContext()
        {
            var newContext = NewContextOutputSetup();
            // An empty list gives LastOrDefault null, the lifted + 1 stays null and ?? yields 0;
            // otherwise the ID is the last entry's plus one, so IDs 0, 1, 5 lead to 6 even though
            // 2 is free.
            newContext.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(newContext);
            return newContext.ID;
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var newContext = CreateCopyContextOutputSetup(contextSetup);
            newContext.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(newContext);
        }

        public virtual void AssignFrom(ContextGroupOutputSetup groupOutputSetup)
        {
            ID = groupOutputSetup.ID;
            WedgeDelay = groupOutputSetup.WedgeDelay;
            // Clearing first and copying through AddCopyOf renumbers the contexts, so source IDs 3
            // and 7 arrive as 0 and 1.
            ContextOutputSetups.Clear();
            foreach (var contextSetup in groupOutputSetup.ContextOutputSetups)
            {
                AddCopyOf(contextSetup);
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

            return ID == other.ID &&
                   Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextGroupOutputSetup);
        }

        // [Optimization] Comphreensive over-ride GetHashCode not required
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
