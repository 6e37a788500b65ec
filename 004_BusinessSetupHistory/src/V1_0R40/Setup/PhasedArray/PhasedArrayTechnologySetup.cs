/*
 * Holds the list of phased-array connector setups and compares two instances by that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R40.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup: IEquatable<PhasedArrayTechnologySetup>
    {
        public PhasedArrayTechnologySetup()
        {
            // Starting with an empty list lets Equals call SequenceEqual on a new instance.
            Connectors = new List<PhasedArrayConnectorSetup>();
        }

        public List<PhasedArrayConnectorSetup> Connectors;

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

            // Connectors compare pairwise in order with the default equality comparer, so count
            // and order must match; a null list on either side makes SequenceEqual throw
            // ArgumentNullException.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            PhasedArrayTechnologySetup otherSetup = other as PhasedArrayTechnologySetup;
            return (!ReferenceEquals(otherSetup, null)) && Equals(otherSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
