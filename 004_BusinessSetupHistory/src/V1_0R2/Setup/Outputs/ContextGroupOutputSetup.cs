/*
 * Holds a group of context output setups with a group ID and a wedge delay. New contexts are built
 * by overridable factory methods and numbered one past the last entry in the list; equality
 * compares the contexts in order, then the ID and the delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R2.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public uint ID;
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
        public double WedgeDelay;

        public void AddDefaultContext()
        {
            var newContextSetup = NewContextOutputSetup();
            // On an empty list LastOrDefault gives null, so ?. and + 1 stay null and ?? picks 0.
            // Otherwise the number follows the last entry, not the largest ID: last IDs 0, 1, 4
            // give 5.
            newContextSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(newContextSetup);
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var newContextSetup = CreateCopyContextOutputSetup(contextSetup);
            // The copy gets a fresh ID here, so Equals tells it apart from its source even when
            // every other field matches.
            newContextSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(newContextSetup);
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
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
                return false;

            return ID == other.ID &&
                    Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14);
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
