/*
 * Holds the ordered phased-array connector setups; two instances are equal when their lists match
 * element by element in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R28.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        public List<PhasedArrayConnectorSetup> Connectors;

        public PhasedArrayTechnologySetup()
        {
            // The list starts empty rather than null, since SequenceEqual throws if either list is
            // null.
            Connectors = new List<PhasedArrayConnectorSetup>();
        }

        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Elements are compared by position with the default equality comparer of
            // PhasedArrayConnectorSetup; lists of different lengths give false.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            var otherObject = other as PhasedArrayTechnologySetup;

            return otherObject != null && Equals(otherObject);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
