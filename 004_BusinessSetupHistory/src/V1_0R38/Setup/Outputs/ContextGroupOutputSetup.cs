/*
 * Holds an ordered list of context output setups with a group ID and a wedge delay. Contexts are
 * appended as defaults or as copies, each getting the last entry's ID plus one. AssignFrom
 * rebuilds this group from another through that same copy path. Protected virtual factories create
 * the contexts, so a derived group can supply derived context types to every add and copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R38.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
        public UInt32 ID;
        public Double WedgeDelay;

        public UInt32 AddDefaultContext()
        {
            var newContextSetup = NewContextOutputSetup();
            // The next ID is the last context's ID plus one, not the largest ID: an empty list
            // gives 0, and a last ID of 4 gives 5. The sum is a uint, so uint.MaxValue plus one
            // wraps to 0 in an unchecked context.
            newContextSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;

            ContextOutputSetups.Add(newContextSetup);
            return newContextSetup.ID;
        }

        /// <summary>
        /// Whatever the source context's ID, the copy gets a fresh one: copying contexts with IDs 3
        /// and 7 into an empty list gives 0 and 1.
        /// </summary>
        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var newContextSetup = CreateCopyContextOutputSetup(contextSetup);
            newContextSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(newContextSetup);
        }

        /// <summary>
        /// Contexts are renumbered 0, 1, 2… in source order, while the gate IDs inside them are
        /// kept. A source whose context IDs are 2 and 5 therefore yields a group that differs from
        /// it under Equals. Passing this same instance clears the list before the loop reads it,
        /// which leaves no contexts.
        /// </summary>
        public virtual void AssignFrom(ContextGroupOutputSetup groupOutputSetup)
        {
            ID = groupOutputSetup.ID;
            WedgeDelay = groupOutputSetup.WedgeDelay;

            ContextOutputSetups.Clear();
            foreach (var contextOutputSetup in groupOutputSetup.ContextOutputSetups)
                AddCopyOf(contextOutputSetup);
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
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Contexts compare one for one in order through ContextOutputSetup.Equals, so a
            // different order is unequal. SequenceEqual throws if either list is null.
            if (!this.ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
            {
                return false;
            }

            return
                this.ID == other.ID &&
                Comparison.AreApproximatelyEqual(this.WedgeDelay, other.WedgeDelay);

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
