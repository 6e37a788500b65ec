/*
 * Owns an ordered list of context output setups, plus a group ID and a wedge delay. New contexts
 * enter only through AddDefaultContext or AddCopyOf, and both give the new context an ID one past
 * that of the last list entry. AssignFrom rebuilds the list from another group through AddCopyOf.
 * The two protected virtual factories let a subclass supply its own context type for both paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R31.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();

        public uint ID = 0;

        public double WedgeDelay = 0;

        public uint AddDefaultContext()
        {
            var newContextOutputSetup = NewContextOutputSetup();
            // On an empty list LastOrDefault gives null, the lifted + stays null, and ?? yields 0.
            // With IDs 0, 1 and 5 already present, the new context gets 6, because only the last
            // entry is read, not the maximum.
            newContextOutputSetup.ID = (ContextOutputSetups.LastOrDefault()?.ID + 1) ?? 0;

            ContextOutputSetups.Add(newContextOutputSetup);

            return newContextOutputSetup.ID;
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            ContextOutputSetup newContextOutputSetup = CreateCopyContextOutputSetup(contextSetup);
            newContextOutputSetup.ID = (ContextOutputSetups.LastOrDefault()?.ID + 1) ?? 0;

            ContextOutputSetups.Add(newContextOutputSetup);
        }

        /// <summary>
        /// Contexts are renumbered rather than keeping their source IDs: source IDs 3 and 7 become
        /// 0 and 1 here. The result therefore equals the source under Equals only if the source IDs
        /// already run 0, 1, 2 in order.
        /// </summary>
        public virtual void AssignFrom(ContextGroupOutputSetup groupOutputSetup)
        {
            this.ID = groupOutputSetup.ID;
            this.WedgeDelay = groupOutputSetup.WedgeDelay;

            // Clearing first makes the numbering in AddCopyOf start again at 0.
            this.ContextOutputSetups.Clear();
            foreach (var input in groupOutputSetup.ContextOutputSetups)
            {
                AddCopyOf(input);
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
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // SequenceEqual compares position by position through ContextOutputSetup.Equals, so
            // the same contexts in a different order make the groups unequal.
            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
            {
                return false;
            }

            return (ID == other.ID)
                   && Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 0.0000000000000100);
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
