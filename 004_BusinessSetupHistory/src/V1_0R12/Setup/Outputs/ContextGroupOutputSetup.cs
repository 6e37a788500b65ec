/*
 * Holds a numbered group of context output setups plus a shared wedge delay, and appends contexts
 * either fresh or copied, each numbered one past the last entry. Subclasses can change the context
 * type by overriding the two protected factory methods, which both add methods call before
 * assigning the ID. Equality compares the contexts in order, the ID exactly and the wedge delay
 * within 1e-14.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R12.Setup.Outputs
{
    [Setup("BusinessSetupHistory", "CND.OUTPUT.CONTEXTGROUP", "Outputs")]
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();

        public uint ID;

        public double WedgeDelay;

        public void AddDefaultContext()
        {
            ContextOutputSetup contextSetup = NewContextOutputSetup();
            // The ID is the last list entry's ID plus one, or 0 when the list is empty, so it
            // follows list order rather than the largest ID: with IDs 0, 5, 2 the new context gets
            // 3.
            contextSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;

            ContextOutputSetups.Add(contextSetup);
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            ContextOutputSetup newSetup = CreateCopyContextOutputSetup(contextSetup);
            // Numbered the same way as AddDefaultContext, overwriting whatever ID the copy
            // constructor carried over from the source.
            newSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            
            ContextOutputSetups.Add(newSetup);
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

            // Order matters here: SequenceEqual pairs contexts by position with the default
            // equality comparer, and differing counts give false.
            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
            {
                return false;
            }

            return ID == other.ID && Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14);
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
