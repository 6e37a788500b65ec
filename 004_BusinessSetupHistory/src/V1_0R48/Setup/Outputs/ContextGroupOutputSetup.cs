using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup.Outputs
{
    /// <summary>
    /// A group of output contexts that share one wedge delay.
    /// </summary>
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
        public uint ID;
        public double WedgeDelay;

        public uint AddDefaultContext()
        {
            var e = NewContextOutputSetup();
            // The new ID is the last item's ID plus one, or 0 for an empty list. It follows the
            // last entry, not the largest: with IDs 0, 1 and 7 the next one is 8. The sum is a
            // uint, so after 4294967295 it wraps to 0 in an unchecked context.
            e.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(e);
            return e.ID;
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var e = CreateCopyContextOutputSetup(contextSetup);
            e.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(e);
        }

        /// <summary>
        /// Contexts are copied, not shared, and are renumbered from 0 in source order, so the
        /// source IDs are not kept. For example, IDs 3 and 5 become 0 and 1.
        /// </summary>
        public virtual void AssignFrom(ContextGroupOutputSetup groupOutputSetup)
        {
            ID = groupOutputSetup.ID;
            WedgeDelay = groupOutputSetup.WedgeDelay;

            ContextOutputSetups.Clear();
            foreach (var groupOutputSetupContextOutputSetup in groupOutputSetup.ContextOutputSetups)
            {
                AddCopyOf(groupOutputSetupContextOutputSetup);
            }
        }

        /// <summary>
        /// AddDefaultContext and AddCopyOf create contexts only through these two virtual hooks, so
        /// a derived group can substitute its own context type.
        /// </summary>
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

            return ID == other.ID && Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextGroupOutputSetup);
        }
        
        // this method is here to avoid a compiler warning even though we don't use that GetHashCode anywhere
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
