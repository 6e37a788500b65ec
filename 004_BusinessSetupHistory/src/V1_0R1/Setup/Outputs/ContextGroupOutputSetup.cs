/*
 * Groups context output setups under an ID and a wedge delay. It gives each added context an ID
 * that follows the last one in the list. New and copied contexts come from two virtual factory
 * methods, so a derived group can return its own context subtype. Equals first requires the
 * context lists to match in count and order, then compares the ID and the wedge delay.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R1.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public uint ID;
        public double WedgeDelay;
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();

        public void AddDefaultContext()
        {
            ContextOutputSetup contextOutputSetup = NewContextOutputSetup();
            // The new ID is one past the ID of the last entry, or 0 when the list is empty. Last
            // ID 4 gives 5. It follows the last entry, not the highest, so IDs 0, 7, 3 give 4.
            contextOutputSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(contextOutputSetup);
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            ContextOutputSetup contextOutputSetup = CreateCopyContextOutputSetup(contextSetup);
            // The copy is made first and then given a fresh ID by the same rule as
            // AddDefaultContext, so the source's ID is not reused.
            contextOutputSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(contextOutputSetup);
        }


        /// <summary>
        /// This method and the copy factory below are the only places this class creates contexts,
        /// so overriding them changes what both Add methods insert.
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


            // Contexts are compared in order through ContextOutputSetup.Equals, which includes
            // each context's ID. Two groups holding the same contexts in a different order are
            // therefore unequal.
            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
            {
                return false;
            }


            return ID == other.ID &&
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
