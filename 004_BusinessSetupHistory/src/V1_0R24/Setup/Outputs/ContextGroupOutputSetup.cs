/*
 * Groups context output setups under one ID with a shared wedge delay. New contexts come from a
 * default factory or a copy factory, both virtual so a derived group can supply derived contexts.
 * Each added context is numbered one past the last context in the list. Equals compares the
 * contexts in order, then the ID and the wedge delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R24.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R24.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public uint ID;
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
        public double WedgeDelay;

        public uint AddDefaultContext()
        {
            var newContext = NewContextOutputSetup();
            // An empty list gives null through the ?. chain, so the first context gets ID 0.
            // Otherwise the new ID is the last entry's ID plus one, so IDs 0, 1, 5 give 6,
            // whatever gaps or larger IDs come earlier.
            newContext.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(newContext);
            return newContext.ID;
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var newContext = CreateCopyContextOutputSetup(contextSetup);
            // The copy gets a fresh ID by the same last-plus-one rule, replacing the 0 that the
            // copy constructor leaves.
            newContext.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(newContext);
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

            // SequenceEqual uses each context's IEquatable Equals, so both the order and the count
            // must match.
            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
            {
                return false;
            }

            return ID.Equals(other.ID) &&
                    Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1E-14);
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
