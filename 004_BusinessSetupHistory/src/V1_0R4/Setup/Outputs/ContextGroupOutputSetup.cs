/*
 * Holds a group of context output setups with a group ID and a wedge delay. New contexts are
 * appended as defaults or as copies, and each gets an ID one above the last context in the list,
 * or 0 when the list is empty. Equals compares the context lists in order, then ID and wedge
 * delay.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R4.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public uint ID;
        public double WedgeDelay;
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();

        public void AddDefaultContext()
        {
            var contextSetup = NewContextOutputSetup();
            // Example: with contexts whose IDs are 0, 1 and 4, the new one gets 5, since only the
            // last entry is read; an empty list gives 0.
            contextSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;

            ContextOutputSetups.Add(contextSetup);
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var newContextOutputSetup = CreateCopyContextOutputSetup(contextSetup);
            newContextOutputSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;

            ContextOutputSetups.Add(newContextOutputSetup);
        }

        /// <summary>
        /// These virtual factory methods let a derived group supply its own context type for both
        /// add paths.
        /// </summary>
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

            return ID == other.ID
                   && Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14);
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
