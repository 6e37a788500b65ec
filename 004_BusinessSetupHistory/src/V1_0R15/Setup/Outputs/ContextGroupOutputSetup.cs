/*
 * Holds an ordered list of context output setups plus an ID and a wedge delay, appends new
 * contexts numbered after the last entry, and compares groups by value. Both add methods get the
 * new entry from a protected virtual factory, so a subclass can supply its own context type, then
 * set its ID before appending. Equals compares contexts pairwise in order, ID exactly and
 * WedgeDelay within 1e-14.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R15.Setup.Outputs
{
    public class ContextGroupOutputSetup : System.IEquatable<ContextGroupOutputSetup>
    {
        #region Fields

        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
        public uint ID;
        public double WedgeDelay;
        #endregion

        #region Methods

        /// <summary>
        /// Adds the default context.
        /// </summary>
        public void AddDefaultContext()
        {
            var newContextOutputSetup = NewContextOutputSetup();
            // The new ID is the last entry's ID plus one, not the largest ID: with IDs 0, 3, 1 the
            // new context gets 2. On an empty list ?. yields null and ?? gives 0.
            newContextOutputSetup.ID =
                ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(newContextOutputSetup);
        }

        /// <summary>
        /// Adds a copy context.
        /// </summary>
        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var newContextOutputSetup = CreateCopyContextOutputSetup(contextSetup);
            // The ID must be set here because the ContextOutputSetup copy constructor does not
            // copy it; the source's ID is never reused.
            newContextOutputSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(newContextOutputSetup);
        }

        protected virtual ContextOutputSetup NewContextOutputSetup()
        {
            return new ContextOutputSetup();
        }

        protected virtual ContextOutputSetup CreateCopyContextOutputSetup(ContextOutputSetup other)
        {
            return new ContextOutputSetup(other);
        }
        /// <summary>
        /// Determines whether inspection ContextGroupOutputSetup is equal to another object.
        /// </summary>
        /// <param name="other">The other ContextGroupOutputSetup object.</param>
        /// <returns>true if equal, false otherwise</returns>
        public bool Equals(ContextGroupOutputSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
                return false;

            return ID == other.ID && Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14);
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
