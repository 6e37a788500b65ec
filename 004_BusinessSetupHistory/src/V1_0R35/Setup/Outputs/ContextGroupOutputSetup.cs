/*
 * Holds a group of context output setups with an ID and a wedge delay, and creates its items
 * through two overridable factory methods so a derived group can supply its own item type. Each
 * new item gets the ID after the last item's ID, or 0 when the list is empty. AssignFrom
 * overwrites the group from another group by copying each item in turn. Equality compares the
 * items in order, then ID exactly and WedgeDelay within 1e-14.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R35.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public uint ID;

        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();

        public double WedgeDelay;

        public uint AddDefaultContext()
        {
            var item = NewContextOutputSetup();

            // The new ID is one past the last item's ID, not past the largest one: with IDs 0, 1,
            // 5 the next is 6. On an empty list the null-conditional gives null and the ?? turns
            // it into 0.
            item.ID = this.ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            
            this.ContextOutputSetups.Add(item);

            return item.ID;
        }

        /// <summary>
        /// Uses the same numbering as AddDefaultContext, so the copy gets a fresh ID rather than
        /// the ID of contextSetup.
        /// </summary>
        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var item = CreateCopyContextOutputSetup(contextSetup);

            item.ID = this.ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;

            this.ContextOutputSetups.Add(item);
        }

        /// <summary>
        /// The list is cleared before copying, so every AddCopyOf numbers from 0 in source order.
        /// Source IDs 3 and 7 become 0 and 1.
        /// </summary>
        public virtual void AssignFrom(ContextGroupOutputSetup groupOutputSetup)
        {
            this.ID = groupOutputSetup.ID;
            this.WedgeDelay = groupOutputSetup.WedgeDelay;

            this.ContextOutputSetups.Clear();
            foreach (ContextOutputSetup setup in groupOutputSetup.ContextOutputSetups)
            {
                this.AddCopyOf(setup);
            }            
        }

        /// <summary>
        /// AddDefaultContext calls this factory and AddCopyOf calls the one below.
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
            // The list check runs first, so a list mismatch returns before ID and WedgeDelay are
            // read. The same items in a different order are unequal.
            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
            {
                return false;
            }

            return
                ID == other.ID &&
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
