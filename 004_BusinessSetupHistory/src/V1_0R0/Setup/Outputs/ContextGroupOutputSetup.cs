/*
 * Holds a group of context output setups together with an ID and a wedge delay, and compares two
 * groups by value. New contexts come in through AddDefaultContext or AddCopyOf. Both build the
 * context through an overridable factory and then number it one past the last context in the list.
 * Equality first walks the context lists in order, then checks the ID and the wedge delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R0.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public uint ID;

        public double WedgeDelay;

        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();

        public void AddDefaultContext()
        {
            var newContext = NewContextOutputSetup();
            // The next ID comes from the last element in the list, not the largest ID. On an empty
            // list, LastOrDefault gives null, the ?. and the lifted + stay null, and ?? yields 0.
            // If the last ID is 4, the new ID is 5.
            newContext.ID = (ContextOutputSetups.LastOrDefault()?.ID + 1U) ?? 0U;

            ContextOutputSetups.Add(newContext);
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var newContext = CreateCopyContextOutputSetup(contextSetup);
            // The copy's own ID is overwritten here, so a copied context is numbered exactly like
            // a default one.
            newContext.ID = (ContextOutputSetups.LastOrDefault()?.ID + 1U) ?? 0U;

            ContextOutputSetups.Add(newContext);
        }

        /// <summary>
        /// Derived groups can override these two factories to supply another context type. The
        /// caller sets the ID afterwards, so the factories need not.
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

            // SequenceEqual goes through ContextOutputSetup's IEquatable Equals, so both lists
            // must have the same length and match element by element in the same order.
            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
            {
                return false;
            }

            // The wedge delay is compared within a tolerance of 1e-14 through
            // Comparison.AreApproximatelyEqual, not with ==.
            return ID == other.ID &&
                Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14);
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
