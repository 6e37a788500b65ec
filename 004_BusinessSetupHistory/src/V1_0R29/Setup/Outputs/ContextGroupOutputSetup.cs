/*
 * Holds a group's context output setups together with a group ID and a wedge delay, and compares
 * groups by value. New contexts are appended in one of two ways: from a fresh default, or as a
 * copy of an existing context. Both paths go through virtual factory methods that a subclass can
 * override, and each new context gets an ID one above the last entry's ID. Equality checks the
 * contexts in list order first, then the ID, then the wedge delay within 1e-14.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R29.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
        public uint ID;
        public double WedgeDelay;

        /// <summary> Empty constructor. </summary>
        public ContextGroupOutputSetup() { }

        /// <summary>
        /// Add a default context output setup based on a new created one with the default settings.
        /// </summary>
        /// <returns>The id of the ContextOutputSetup.</returns>
        public uint AddDefaultContext()
        {
            var contextOutput = NewContextOutputSetup();
            // The ID follows the last entry, not the largest one: with IDs 0, 1 and 4 the new
            // context gets 5. On an empty list LastOrDefault gives null, the lifted sum stays
            // null, and ?? yields 0.
            contextOutput.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(contextOutput);

            return contextOutput.ID;
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            // The copy is built before its ID is set, so whatever ID the source had is replaced by
            // the next ID in this group.
            var contextSetupCopy = CreateCopyContextOutputSetup(contextSetup);
            contextSetupCopy.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(contextSetupCopy);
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

            // SequenceEqual is order-sensitive, so the same contexts in another order make the
            // groups unequal.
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
    }
}
