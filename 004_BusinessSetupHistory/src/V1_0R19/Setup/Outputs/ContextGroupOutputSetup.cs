/*
 * Keeps a group of output contexts with a group ID and a wedge delay, and appends new contexts
 * numbered after the last one in the list. Both Add methods get the new context from a virtual
 * factory method, so a subclass can supply a derived context type while the numbering stays here.
 * Equality compares the contexts in order, then the ID, then the wedge delay within 1E-14.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R19.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
        public uint ID;
        public double WedgeDelay;

        public void AddDefaultContext()
        {
            var newcontext = NewContextOutputSetup();
            // For an empty list LastOrDefault gives null, the lifted sum stays null and ?? yields
            // 0; after a last ID of 4 the new one is 5. Only the last entry is read, not the
            // largest ID.
            newcontext.ID = this.ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            this.ContextOutputSetups.Add(newcontext);
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var newcontext = CreateCopyContextOutputSetup(contextSetup);
            newcontext.ID = this.ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            this.ContextOutputSetups.Add(newcontext);
        }


        #region overrides

        protected virtual ContextOutputSetup NewContextOutputSetup()
        {
            return new ContextOutputSetup();
        }

        protected virtual ContextOutputSetup CreateCopyContextOutputSetup(ContextOutputSetup other)
        {
            return new ContextOutputSetup(other);
        }

        #endregion

        #region Equals Interface

        public bool Equals(ContextGroupOutputSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;
            // Contexts pair up in order through ContextOutputSetup.Equals, so the same contexts in
            // another order make the groups unequal; SequenceEqual throws if either list is null.
            if (!this.ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
                return false;

            return this.ID == other.ID
                   && Comparison.AreApproximatelyEqual(this.WedgeDelay, other.WedgeDelay, 1E-14);
        }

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
