using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R7.Setup.PhasedArray;

namespace BusinessSetupHistory.V1_0R7.Setup.Outputs
{
    /// <summary>
    /// Group of output contexts with its own ID and wedge delay.
    /// </summary>
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();

        public uint ID;

        public double WedgeDelay;

        /// <summary>
        ///     Add a default context output setup typically as a single default context output setup is needed
        /// </summary>
        public void AddDefaultContext()
        {
            ContextOutputSetup contextSetup = NewContextOutputSetup();
            // The next ID is the last entry's ID plus one, or 0 when the list is empty: IDs 0, 1,
            // 4 give 5. It reads the last entry, not the largest, so IDs stay unique only while
            // the list is in ascending order.
            contextSetup.ID = (ContextOutputSetups.LastOrDefault()?.ID + 1) ?? 0;
            ContextOutputSetups.Add(contextSetup);
        }

        /// <summary>
        ///     Will create a copy of the context and add it to the series of contexts. the
        ///     ID of the copy will start at the end of the list and the setting of the copy will be the setting of the
        ///     context it has been copied from.
        /// </summary>
        /// <param name="contextSetup">The context setup that will serve as the base for copying</param>
        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            // Goes through the virtual factory so a subclass can return its own context type.
            ContextOutputSetup contextCopy = CreateCopyContextOutputSetup(contextSetup);
            contextCopy.ID = (ContextOutputSetups.LastOrDefault()?.ID + 1) ?? 0;
            ContextOutputSetups.Add(contextCopy);
        }

        
        
        /// <summary>
        /// Overridable so that derived groups can supply their own context type to
        /// AddDefaultContext and AddCopyOf.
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

            // Context order matters: a group holding the same contexts in another order is not
            // equal.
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
