/*
 * Holds an identified group of context output setups together with a wedge delay, and appends new
 * contexts with sequential IDs. Groups are compared by their contexts in order, then by ID and
 * wedge delay. Virtual factory methods let a derived group supply its own context type for both
 * new and copied contexts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R5.Setup;

namespace BusinessSetupHistory.V1_0R5.Setup.Outputs
{
    /// <summary>
    /// Setup content for a context group output
    /// </summary>
    public class ContextGroupOutputSetup : System.IEquatable<ContextGroupOutputSetup>
    {
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();

        public uint ID;

        public double WedgeDelay;

        public void AddDefaultContext()
        {
            ContextOutputSetup contextSetup = NewContextOutputSetup();
            // The next ID is the last context's ID plus one, or 0 when the list is empty; for
            // example, IDs 0, 1, 5 give 6. It follows the last entry, not the largest ID.
            contextSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(contextSetup);
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            ContextOutputSetup contextSetupCopy = CreateCopyContextOutputSetup(contextSetup);
            // The copy always gets a fresh ID from the same rule, never the source's ID.
            contextSetupCopy.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(contextSetupCopy);
        }

        protected virtual ContextOutputSetup NewContextOutputSetup()
        {
            return new ContextOutputSetup();
        }

        protected virtual ContextOutputSetup CreateCopyContextOutputSetup(ContextOutputSetup other)
        {
            return new ContextOutputSetup(other);
        }

        #region Implementation of IEquatable<ContextGroupOutputSetup>

        public bool Equals(ContextGroupOutputSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Order matters: contexts are compared pairwise by ContextOutputSetup.Equals, so the
            // same contexts in another order make the groups unequal.
            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
            {
                return false;
            }

            if (ID != other.ID)
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14))
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Overrides of Object

        public override bool Equals(object other)
        {
            return Equals(other as ContextGroupOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

    }
}
