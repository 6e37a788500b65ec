/*
 * Keeps one group of output contexts together with an ID and a wedge delay. New or copied contexts
 * are appended with an ID one past the last context's. Groups compare by their contexts in order.
 * The two virtual factories let a derived group create its own context type while the add methods
 * keep the ID rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R6.Setup;
using BaseUtil.Net.Math;
namespace BusinessSetupHistory.V1_0R6.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public uint ID;
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
        public double WedgeDelay;

        public void AddDefaultContext()
        {
            var newContext = NewContextOutputSetup();
            // The ID follows the last list entry, not the largest: IDs 0, 1, 4 give 5, and an
            // empty list gives 0.
            newContext.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(newContext);
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var newContext = CreateCopyContextOutputSetup(contextSetup);
            // The copy's ID is overwritten here, so the new context never keeps the source's ID.
            newContext.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(newContext);
        }

        protected virtual ContextOutputSetup NewContextOutputSetup()
        {
            return new ContextOutputSetup();
        }

        protected virtual ContextOutputSetup CreateCopyContextOutputSetup(ContextOutputSetup other)
        {
            return new ContextOutputSetup(other);
        }

        #region IEquatable
        public bool Equals(ContextGroupOutputSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Contexts compare first, in order, and each comparison includes the contexts' own
            // IDs.
            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
                return false;
            if (ID != other.ID)
                return false;
            if (!Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay))
                return false;
            return true;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextGroupOutputSetup);
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
