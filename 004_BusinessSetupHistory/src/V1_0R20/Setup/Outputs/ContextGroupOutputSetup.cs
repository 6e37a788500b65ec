/*
 * Holds an ordered list of context output setups with a group ID and a wedge delay, and appends
 * new contexts, fresh or copied. Each new context gets an ID one past the last context's. The two
 * protected virtual factories let a derived group supply its own context type for both paths.
 * Equality compares the contexts in order, then the ID and the wedge delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R20.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public uint ID;
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
        public double WedgeDelay;

        public void AddDefaultContext()
        {
            var contextOutputSetup = NewContextOutputSetup();

            // With an empty list, LastOrDefault gives null, the lifted + stays null and ?? yields
            // 0. Otherwise the ID is the last entry's plus one, so IDs 0, 1, 5 give 6 rather than
            // filling a gap.
            contextOutputSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;

            ContextOutputSetups.Add(contextOutputSetup);
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var contextOutputSetup = CreateCopyContextOutputSetup(contextSetup);

            contextOutputSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;

            ContextOutputSetups.Add(contextOutputSetup);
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
