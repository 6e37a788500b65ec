/*
 * Owns a group's ordered list of context output setups, together with the group's ID and wedge
 * delay. A new context gets the ID after the last one in the list, and AssignFrom rebuilds the
 * list from another group through copies. Subclasses can supply their own context types by
 * overriding the two factory methods.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R46.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
        public uint ID;

        public double WedgeDelay;

        public uint AddDefaultContext()
        {
            var contextSetup = NewContextOutputSetup();
            // An empty list makes LastOrDefault return null, so the ?? gives 0; after a context
            // with ID 4 the new one gets 5. Only the last entry decides the number.
            contextSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(contextSetup);
            return contextSetup.ID;
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var copy = CreateCopyContextOutputSetup(contextSetup);
            copy.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(copy);
        }

        public virtual void AssignFrom(ContextGroupOutputSetup groupOutputSetup)
        {
            ID = groupOutputSetup.ID;
            WedgeDelay = groupOutputSetup.WedgeDelay;

            ContextOutputSetups.Clear();

            // Each copy goes through AddCopyOf, so IDs are renumbered from 0. Source contexts with
            // IDs 3 and 7 arrive as 0 and 1, while their gates keep their own IDs through the
            // context copy constructor.
            foreach (var contextOutputSetup in groupOutputSetup.ContextOutputSetups)
                AddCopyOf(contextOutputSetup);
        }

        protected virtual ContextOutputSetup NewContextOutputSetup()
        {
            return new ContextOutputSetup();
        }

        protected virtual ContextOutputSetup CreateCopyContextOutputSetup(ContextOutputSetup other)
        {
            return new ContextOutputSetup(other);
        }

        #region Equals Methods ...

        public bool Equals(ContextGroupOutputSetup other)
        {
            if (other == null)
                return false;

            if (this == other)
                return true;

            var isEqual = ContextOutputSetups.SequenceEqual(other.ContextOutputSetups);

            if (isEqual == false)
                return false;

            return ID.Equals(other.ID) && WedgeDelay.AreApproximatelyEqual(other.WedgeDelay, 1e-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextGroupOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
