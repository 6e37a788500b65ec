/*
 * Holds a group of context output setups plus a wedge delay, gives each context it adds the next
 * ID, and compares groups by content. Both adding paths build the new context through the virtual
 * factories, then number it from the last entry of ContextOutputSetups. Equals checks the contexts
 * in order, then the ID, then the wedge delay within 1e-14.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R25.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public uint ID;

        public double WedgeDelay;

        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();

        public uint AddDefaultContext()
        {
            var contextSetup = NewContextOutputSetup();
            // With an empty list, LastOrDefault is null, the lifted addition stays null and ??
            // gives 0. After IDs 0, 1, 2 the next ID is 3. The ID follows the last entry in the
            // list, not the largest ID.
            contextSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(contextSetup);
            return contextSetup.ID;
        }

        // always pass by a context setup args and not via the id -> necessary for MMI impl
        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var contextSetupCopy = CreateCopyContextOutputSetup(contextSetup);   
            // The source's ID is not carried over, so the copy is numbered the same way as a
            // default context.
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

            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
                return false;

            return (ID == other.ID)
                && (Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14));
        }

        public override bool Equals(object other) => Equals(other as ContextGroupOutputSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
