/*
 * Holds a numbered group of context output setups plus a wedge delay, and numbers the contexts as
 * they are added or copied. AddDefaultContext and AddCopyOf both give a new entry the ID one past
 * the ID of the list's last entry, and AssignFrom rebuilds the whole list through AddCopyOf. New
 * contexts come from two protected virtual factories, so a subclass can substitute its own
 * ContextOutputSetup type. Equality compares the context lists in order, then ID and WedgeDelay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        #region Public Methods

        public uint AddDefaultContext()
        {
            ContextOutputSetup contextOutputSetup = NewContextOutputSetup();
            // With an empty list, LastOrDefault is null, the lifted addition stays null and ??
            // yields 0; otherwise a last ID of 4 gives 5. The number follows the last entry, not
            // the largest ID.
            contextOutputSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(contextOutputSetup);

            return contextOutputSetup.ID;
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            // The ContextOutputSetup copy constructor does not set the context's ID, so it is
            // assigned here.
            ContextOutputSetup contextOutputSetup = CreateCopyContextOutputSetup(contextSetup);
            contextOutputSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(contextOutputSetup);
        }

        /// <summary>
        /// A null source throws NullReferenceException on the first field access.
        /// </summary>
        public virtual void AssignFrom(ContextGroupOutputSetup groupOutputSetup)
        {
            ID = groupOutputSetup.ID;
            WedgeDelay = groupOutputSetup.WedgeDelay;

            // Clearing first and re-adding through AddCopyOf renumbers the copies from zero, so
            // source contexts with IDs 3 and 7 become 0 and 1 here; their gate IDs are kept,
            // because the ContextOutputSetup copy constructor copies those.
            ContextOutputSetups.Clear();
            foreach (ContextOutputSetup contextOutputSetup in groupOutputSetup.ContextOutputSetups)
            {
                AddCopyOf(contextOutputSetup);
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
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // SequenceEqual is order-sensitive, needs equal counts and calls each context's typed
            // Equals.
            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
                return false;

            return (ID == other.ID)
                   && (Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14));
        }

        public override bool Equals(Object other)
        {
            return Equals(other as ContextGroupOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Public Fields
        public uint ID;
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();

        public double WedgeDelay;
        #endregion
    }
}
