/*
 * Owns an ordered list of context output setups plus a group ID and wedge delay. New contexts are
 * appended either as defaults or as copies, and each gets an ID one above the last entry's. The
 * two virtual factory methods let a derived group choose what gets created. Equals compares the
 * contexts in order, then the ID and wedge delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R28.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
        public uint ID;
        public double WedgeDelay;

        public uint AddDefaultContext()
        {
            var created = NewContextOutputSetup();

            // The new ID is the last entry's ID plus one, or 0 for an empty list; with IDs 0, 1, 5
            // the new one is 6. It follows the last entry, not the largest ID.
            created.ID = ContextOutputSetups.LastOrDefault() == null ? 0 : ContextOutputSetups.LastOrDefault().ID + 1;

            ContextOutputSetups.Add(created);

            return created.ID;
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var created = CreateCopyContextOutputSetup(contextSetup);

            // Whatever ID the copy carries is overwritten with the next number, using the same
            // rule as AddDefaultContext; unlike that method, this one does not return the ID.
            created.ID = ContextOutputSetups.LastOrDefault() == null ? 0 : ContextOutputSetups.LastOrDefault().ID + 1;

            ContextOutputSetups.Add(created);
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

            // The list comparison runs before the scalars, and each context is matched by position
            // through ContextOutputSetup.Equals; the list must stay non-null for SequenceEqual.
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

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
