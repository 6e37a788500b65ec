using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R22.Setup.Outputs
{
    /// <summary>
    /// Holds an ordered list of context outputs plus a group ID and a wedge delay. New contexts are
    /// appended either as defaults or as copies, each getting the next ID after the last entry's.
    /// The factory methods are virtual so a derived group can supply its own context type. Equality
    /// compares the context list in order, then the ID and wedge delay.
    /// </summary>
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();

        public uint ID;

        public double WedgeDelay;

        public void AddDefaultContext()
        {
            var newContextOutputSetup = NewContextOutputSetup();
            // With an empty list, LastOrDefault gives null, the lifted addition stays null and ??
            // yields 0. After a context with ID 4, the new one gets 5. The ID follows the last
            // entry, not the largest ID.
            newContextOutputSetup.ID = ((ContextOutputSetups.LastOrDefault()?.ID) + 1) ?? 0U;
            ContextOutputSetups.Add(newContextOutputSetup);
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var newContextOutputSetup = CreateCopyContextOutputSetup(contextSetup);
            newContextOutputSetup.ID = ((ContextOutputSetups.LastOrDefault()?.ID) + 1) ?? 0U;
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

            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
            {
                return false;
            }

            return ID == other.ID && WedgeDelay.AreApproximatelyEqual(other.WedgeDelay, 1e-14);
        }

        public override bool Equals(object other) => Equals(other as ContextGroupOutputSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
