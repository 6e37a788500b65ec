/*
 * Owns an ordered list of context outputs for one group, plus a group ID and a wedge delay. New
 * contexts are numbered one past the last entry's ID, AssignFrom rebuilds the list from another
 * group through AddCopyOf, and two virtual factory methods let subclasses supply derived context
 * types. Equals compares the context lists in order before the ID and the wedge delay.
 */
namespace BusinessSetupHistory.V1_0R49.Setup.Outputs
{
    using BaseUtil.Net.Math;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public uint ID;
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();

        public double WedgeDelay;

        public uint AddDefaultContext()
        {
            var newOutputSetup = NewContextOutputSetup();
            // On an empty list LastOrDefault gives null, the lifted addition stays null and ??
            // yields 0; if the last ID is 4, the new ID is 5. The last entry drives this, not the
            // largest ID, and uint.MaxValue wraps to 0 in an unchecked context.
            newOutputSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(newOutputSetup);

            return newOutputSetup.ID;
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var newOutputSetup = CreateCopyContextOutputSetup(contextSetup);
            newOutputSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(newOutputSetup);
        }

        public virtual void AssignFrom(ContextGroupOutputSetup groupOutputSetup)
        {
            this.ID = groupOutputSetup.ID;
            this.WedgeDelay = groupOutputSetup.WedgeDelay;

            // Contexts are renumbered from 0 as they are added, so source IDs 3 and 7 become 0 and
            // 1 here.
            this.ContextOutputSetups.Clear();

            foreach (var contextSetup in groupOutputSetup.ContextOutputSetups)
            {
                AddCopyOf(contextSetup);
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

            if (!this.ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
            {
                return false;
            }

            const double tolerance = 0.00000000000001;

            return this.ID == other.ID && Comparison.AreApproximatelyEqual(this.WedgeDelay, other.WedgeDelay, tolerance);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as ContextGroupOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
