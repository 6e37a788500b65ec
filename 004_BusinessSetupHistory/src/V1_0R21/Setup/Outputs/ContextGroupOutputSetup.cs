/*
 * Holds a group of output context setups together with a group ID and a wedge delay, adds new
 * contexts to it, and compares two groups by value. Both add methods get an instance from an
 * overridable factory, give it an ID one past the last entry's ID (or 0 when the list is empty),
 * and append it, so the list's last entry sets the next ID. Two groups are equal when their
 * contexts match in order, their IDs match, and their wedge delays match within 1e-14.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R21.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        #region Public methods               

        public void AddDefaultContext()
        {
            //Create new context
            ContextOutputSetup contextOutputSetup = NewContextOutputSetup();

            //Ajouter une identifiation pour notre context
            contextOutputSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;

            // The ID is set before the add, so LastOrDefault still sees the previous last entry:
            // if that entry has ID 4, the new context gets 5. With an empty list the
            // null-conditional gives null and the ?? falls back to 0.
            ContextOutputSetups.Add(contextOutputSetup);
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            // Create Copy
            ContextOutputSetup contextOutputSetup = CreateCopyContextOutputSetup(contextSetup);

            // Ajouter une identifiation pour notre context
            contextOutputSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;

            ContextOutputSetups.Add(contextOutputSetup);
        }

        /// <summary>
        /// Overridable factory, so a derived group can supply its own context type to
        /// AddDefaultContext.
        /// </summary>
        protected virtual ContextOutputSetup NewContextOutputSetup()
        {
            return new ContextOutputSetup();
        }

        /// <summary>
        /// Copy factory used by AddCopyOf; whatever ID the copy holds is then replaced by the next
        /// ID.
        /// </summary>
        protected virtual ContextOutputSetup CreateCopyContextOutputSetup(ContextOutputSetup other)
        {
            return new ContextOutputSetup(other);
        }

        #region IEquatable<ContextGroupSetup> implementation

        public bool Equals(ContextGroupOutputSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;


            // Contexts are compared pairwise in order, so a different length or order makes the
            // groups unequal.
            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
                return false;

            return ID == other.ID
                   && Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14);
        }

        #endregion

        public override bool Equals(object other)
        {
            // A null or another type becomes null from the cast, and the typed Equals rejects
            // null.
            return Equals(other as ContextGroupOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion        
        #region Public properties and fields                 
        public uint ID;  
        public double WedgeDelay;
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
        #endregion
    }
}
