/*
 * Holds a group of context outputs with an identifier and a wedge delay. Each new context it
 * appends gets an identifier one past the last entry's. Both add methods build their entries
 * through protected virtual factories, so a derived class can supply its own ContextOutputSetup
 * type. Equality compares the list in order, then ID exactly, then WedgeDelay with a tolerance
 * argument of 1e-14.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R26.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public uint ID;
        public double WedgeDelay;
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();

        public uint AddDefaultContext()
        {
            var output = NewContextOutputSetup();
            // An empty list gives null?.ID, then null + 1 stays null, and ?? yields 0. Otherwise
            // the result is the last entry's ID plus one, so after IDs 0, 1, 4 the new one is 5.
            // The value comes from the last entry, not the largest.
            output.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(output);
            return output.ID;
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var output = CreateCopyContextOutputSetup(contextSetup);
            // The copy's ID is overwritten by the same next-identifier rule, and unlike
            // AddDefaultContext the new ID is not returned.
            output.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(output);
        }

        protected virtual ContextOutputSetup NewContextOutputSetup()
        {
            return new ContextOutputSetup();
        }

        protected virtual ContextOutputSetup CreateCopyContextOutputSetup(ContextOutputSetup other)
        {
            return new ContextOutputSetup(other);
        }

        #region Equality members
        public bool Equals(ContextGroupOutputSetup other)
        {
            if (other is null)
                return false;
            
            if (ReferenceEquals(this, other))
                return true;
            
            // The lists are compared first, element by element in order, through each
            // ContextOutputSetup's Equals.
            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
                return false;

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
        #endregion
    }
}
