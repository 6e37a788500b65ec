/*
 * Holds an ordered list of output contexts together with a group ID and a wedge delay. New
 * contexts are appended either fresh or as copies, and each gets the ID after the last one in the
 * list. Groups compare by their contexts, their ID and their delay.
 */
using System;
using System.Linq;
using BaseUtil.Net.Math;
using System.Collections.Generic;

//******************************************************************************
namespace BusinessSetupHistory.V1_0R3.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        #region Methods

        public void AddDefaultContext()
        {
            ContextOutputSetup contextOutputSetup = NewContextOutputSetup();
            // The ID follows the last entry rather than the largest, so with IDs 0, 1 and 5 the
            // new context gets 6, and an empty list starts at 0.
            contextOutputSetup.ID = ContextOutputSetups.LastOrDefault() == null ? 0 : ContextOutputSetups.LastOrDefault().ID + 1;
            ContextOutputSetups.Add(contextOutputSetup);

        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            ContextOutputSetup contextOutputSetup = CreateCopyContextOutputSetup(contextSetup);
            // The copy is renumbered after it is created, so unless the source already held that
            // number, its ID differs and Equals sets the two apart.
            contextOutputSetup.ID = ContextOutputSetups.LastOrDefault() == null ? 0 : ContextOutputSetups.LastOrDefault().ID + 1;
            ContextOutputSetups.Add(contextOutputSetup);
        }

        /// <summary>
        /// Derived groups can override these two factories to supply their own context type; both
        /// add methods assign the ID after the factory returns.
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

            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
            {
                return false;
            }

            return ID == other.ID && Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as ContextGroupOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Fields

        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
        public uint ID;
        public double WedgeDelay;

        #endregion
    }
}
