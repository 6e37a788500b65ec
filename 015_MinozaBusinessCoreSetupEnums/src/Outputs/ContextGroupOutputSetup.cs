/*
 * Owns the ordered list of context output setups in one group, along with the group's ID and wedge
 * delay. New contexts come from AddDefaultContext or AddCopyOf, which build each object through
 * the virtual factory methods and number it one past the last context's ID. Equality compares the
 * lists element by element in order, then the ID and the wedge delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Setup.Outputs
{
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
        public uint ID;
        public double WedgeDelay;

        public uint AddDefaultContext()
        {
            var defaultContext = NewContextOutputSetup();
            // Numbering follows the last entry, not the largest ID. An empty list gives -1 + 1 =
            // 0, and a last ID of 4 gives 5.
            defaultContext.ID = (uint) (((int?) ContextOutputSetups.LastOrDefault()?.ID ?? -1) + 1);

            ContextOutputSetups.Add(defaultContext);

            return defaultContext.ID;
        }

        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var copy = CreateCopyContextOutputSetup(contextSetup);
            copy.ID = (uint) (((int?) ContextOutputSetups.LastOrDefault()?.ID ?? -1) + 1);
            ContextOutputSetups.Add(copy);
        }

        /// <summary>
        /// Subclasses override this and CreateCopyContextOutputSetup to supply a derived context
        /// type.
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
