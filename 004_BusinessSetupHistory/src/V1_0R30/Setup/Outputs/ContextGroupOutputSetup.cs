/*
 * Keeps a group of context output setups with a group ID and wedge delay. New or copied contexts
 * are appended with an ID one past the last entry, and groups compare including every context in
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R30.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        #region Public Attributes

        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();

        public uint ID;

        public double WedgeDelay;
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the assigned ID: 0 for an empty list, otherwise the last context's ID plus 1. So
        /// IDs 0, 1 and 4 lead to 5 even though 2 and 3 are free.
        /// </summary>
        public uint AddDefaultContext()
        {
            ContextOutputSetup context = NewContextOutputSetup();
            context.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(context);
            return context.ID;
        }

        /// <summary>
        /// Uses the same numbering as AddDefaultContext. Unless that number equals the source's ID,
        /// the copy differs from its source under Equals, which compares IDs.
        /// </summary>
        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            ContextOutputSetup context = CreateCopyContextOutputSetup(contextSetup);
            context.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(context);
        }

        /// <summary>
        /// These virtual factories let a derived group supply its own context type for both adding
        /// paths.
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

            // The context lists must match in length and order before the ID and wedge delay are
            // checked.
            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
            {
                return false;
            }

            return ID == other.ID &&
                   Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay);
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

    }
}
