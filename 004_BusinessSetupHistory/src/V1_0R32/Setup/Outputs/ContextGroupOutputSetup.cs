/*
 * Keeps a group of output contexts under one ID and a wedge delay, and lets callers add default or
 * copied contexts and overwrite a whole group from another one. AddDefaultContext and AddCopyOf
 * both number each new entry one past the ID of the last list entry. AssignFrom replays AddCopyOf
 * over the source list, so the copied contexts get fresh numbers. The two protected virtual
 * factories are the only places context objects are created, so a derived group can supply its own
 * context type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R32.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        #region Properties

        public uint ID;
        public double WedgeDelay;
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
        #endregion

        #region Public methods for adding context output setup

        /// <summary>
        /// Builds the entry through the overridable NewContextOutputSetup and returns the ID it was
        /// given.
        /// </summary>
        public uint AddDefaultContext()
        {
            ContextOutputSetup contextOutputSetup = NewContextOutputSetup();

            // The ID comes from the last entry, not the highest one: with IDs 0, 1, 4 the next is
            // 5. With an empty list the lifted null falls through to 0.
            contextOutputSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(contextOutputSetup);
            return contextOutputSetup.ID;
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            ContextOutputSetup copyContextOutputSetup = CreateCopyContextOutputSetup(contextSetup);

            // Any ID the copy carried from its source is overwritten here.
            copyContextOutputSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1  ?? 0;
            ContextOutputSetups.Add(copyContextOutputSetup);
        }

        /// <summary>
        /// Copy the parameter of groupOutputSetup into this one
        /// </summary>
        /// <param name="groupOutputSetup">context to copy the parameter</param>
        public virtual void AssignFrom(ContextGroupOutputSetup groupOutputSetup)
        {
            ID = groupOutputSetup.ID;
            WedgeDelay = groupOutputSetup.WedgeDelay;
            ContextOutputSetups.Clear();
            // Because AddCopyOf renumbers, a source holding context IDs 3 and 7 yields copies
            // numbered 0 and 1 here.
            foreach (ContextOutputSetup aSetup in groupOutputSetup.ContextOutputSetups)
            {
                AddCopyOf(aSetup);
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
        #endregion

        #region Public methods for comparison

        public bool Equals(ContextGroupOutputSetup other)
        {
            if (other == null)
            { return false; }

            if (ReferenceEquals(this, other))
            { return true; }

            // Contexts must match pairwise and in order under ContextOutputSetup's equality. ID
            // must match exactly, and WedgeDelay uses a 1e-14 tolerance.
            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
            { return false; }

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
