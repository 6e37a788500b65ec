/*
 * Holds one group of output contexts with a group ID and a wedge delay, and numbers the contexts
 * it adds. Contexts are built by two protected virtual factories, so a subclass can supply its own
 * context type. AssignFrom rebuilds the list through AddCopyOf, and Equals compares the contexts
 * in order before the ID and wedge delay.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup.Outputs
{
    public class ContextGroupOutputSetup : System.IEquatable<ContextGroupOutputSetup>
    {
        public uint ID;
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
        public double WedgeDelay;

        public uint AddDefaultContext()
        {
            var contextOutput = NewContextOutputSetup();
            // The ID is one past the last context's ID, or 0 when the list is empty: last ID 4
            // gives 5. It reads the last item, not the largest ID, so IDs stay unique only while
            // the list is in ascending ID order.
            contextOutput.ID = this.ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            this.ContextOutputSetups.Add(contextOutput);
            return contextOutput.ID;
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var contextOutput = CreateCopyContextOutputSetup(contextSetup);
            contextOutput.ID = this.ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            this.ContextOutputSetups.Add(contextOutput);
        }

        public virtual void AssignFrom(ContextGroupOutputSetup groupOutputSetup)
        {
            ID = groupOutputSetup.ID;
            WedgeDelay = groupOutputSetup.WedgeDelay;
            this.ContextOutputSetups.Clear();
            // Each copy goes through AddCopyOf and is renumbered: source contexts with IDs 3 and 7
            // become 0 and 1, and Equals then sees different IDs.
            foreach (var context in groupOutputSetup.ContextOutputSetups)
            {
                AddCopyOf(context);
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
            return this.ID == other.ID
                   && Comparison.AreApproximatelyEqual(this.WedgeDelay, other.WedgeDelay, 1e-14);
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
