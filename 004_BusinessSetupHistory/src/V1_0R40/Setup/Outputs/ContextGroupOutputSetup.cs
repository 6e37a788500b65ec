/*
 * Holds an ordered group of context output setups with a group ID and wedge delay. New contexts
 * get IDs one past the last entry, and AssignFrom rebuilds the list from copies, so the IDs it
 * produces follow position rather than the source IDs. Virtual factory methods let derived groups
 * supply their own context types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R40.Setup.Outputs
{
    public class ContextGroupOutputSetup: IEquatable<ContextGroupOutputSetup>
    {
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
        public uint ID;
        public double WedgeDelay;

        public uint AddDefaultContext()
        {
            var contextSetup = NewContextOutputSetup();

            // The next ID follows the last entry, not the largest: an empty list gives 0, and a
            // last ID of 4 gives 5. The sum is a uint, so in an unchecked build a last ID of
            // uint.MaxValue wraps to 0.
            contextSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(contextSetup);

            return contextSetup.ID;
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            // The copy's ID is overwritten here, so the source context's ID is never kept.
            var copySetup = CreateCopyContextOutputSetup(contextSetup);

            copySetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(copySetup);
        }

        public virtual void AssignFrom(ContextGroupOutputSetup groupOutputSetup)
        {
            ID = groupOutputSetup.ID;
            WedgeDelay = groupOutputSetup.WedgeDelay;

            // Clearing first makes the copies renumber from 0: a source with context IDs 3 and 7
            // leaves this group with IDs 0 and 1, so it equals the source only when the source IDs
            // already ran 0, 1, 2 in order.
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

            // SequenceEqual compares contexts pairwise in order, so the same contexts in another
            // order make the groups unequal.
            bool areSame = ContextOutputSetups.SequenceEqual(other.ContextOutputSetups) 
                           && ID == other.ID 
                           && Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14);
            
            return areSame;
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
