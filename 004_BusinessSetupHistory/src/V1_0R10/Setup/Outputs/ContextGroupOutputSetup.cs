/*
 * Keeps an ordered list of output contexts with a group ID and wedge delay, and appends contexts
 * either as defaults or as copies, numbering each new one after the last. Equality compares the
 * context lists in order, then the ID, then the wedge delay with a 1e-14 tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R10.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public uint ID;
        
        public double WedgeDelay;

        /// <summary>
        /// Liste of all outputs in this Output Group
        /// </summary>
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
        #region Context Settings

        public void AddDefaultContext()
        {
            ContextOutputSetup newContext = NewContextOutputSetup();
            // The new ID is the last context's ID plus one, or 0 for an empty list; it follows the
            // last element rather than the largest ID, so for IDs 0, 5, 2 the new context gets 3.
            newContext.ID = (ContextOutputSetups.LastOrDefault() == null) ? 0 : ContextOutputSetups.LastOrDefault().ID +1;

            ContextOutputSetups.Add(newContext);
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            ContextOutputSetup newContext = CreateCopyContextOutputSetup(contextSetup);
            newContext.ID = (ContextOutputSetups.LastOrDefault() == null) ? 0 : ContextOutputSetups.LastOrDefault().ID + 1;

            ContextOutputSetups.Add(newContext);
        }

        /// <summary>
        /// Virtual so a derived group can create a derived context type; AddDefaultContext and
        /// AddCopyOf assign the ID after the factory returns.
        /// </summary>
        protected virtual ContextOutputSetup NewContextOutputSetup()
        {
            return new ContextOutputSetup();
        }

        protected virtual ContextOutputSetup CreateCopyContextOutputSetup(ContextOutputSetup other)
        {
            return new ContextOutputSetup(other);
        }

        #endregion
         public bool Equals(ContextGroupOutputSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups)) return false;
            if (ID != other.ID) return false;
            if (!Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14)) return false;
            
            return true;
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
