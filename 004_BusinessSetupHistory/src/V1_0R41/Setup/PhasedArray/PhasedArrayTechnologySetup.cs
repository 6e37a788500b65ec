/*
 * Holds the connector setups of a phased array technology, starting from an empty list. Two setups
 * are equal when their connectors are equal pairwise and in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R41.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        public List<PhasedArrayConnectorSetup> Connectors;

        public PhasedArrayTechnologySetup()
        {
            Connectors = new List<PhasedArrayConnectorSetup>();
        }
        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // SequenceEqual throws if either Connectors list is null, so both sides need a list
            // here, even an empty one.
            return Connectors.SequenceEqual(other.Connectors);

        }

        public override bool Equals(object other)
        {
            var otherTyped = other as PhasedArrayTechnologySetup;
            return otherTyped != null && Equals(otherTyped);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
