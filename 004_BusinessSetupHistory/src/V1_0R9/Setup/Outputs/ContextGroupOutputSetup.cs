/*
 * Holds a group of context output setups with a group ID and a wedge delay, and gives IDs to
 * contexts as they are added. Both add methods build the context through a virtual factory, so a
 * derived group can supply its own context type, then number it one past the last context in the
 * list. Equality needs matching contexts in order, plus an equal ID and wedge delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R9.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public uint ID;
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
        public double WedgeDelay;

        public void AddDefaultContext()
        {
            var newContext = NewContextOutputSetup();
            // The new ID follows the last entry, not the largest: with IDs 0, 1 and 4 the new
            // context gets 5, and an empty list gives 0.
            newContext.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(newContext);
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var newContext = CreateCopyContextOutputSetup(contextSetup);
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
            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
            {
                return false;
            }

            return ID == other.ID
                   && Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay);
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
