/*
 * Holds the ordered list of phased-array connectors for a setup. Two setups are equal when their
 * connectors are equal pairwise in the same order, each pair judged by
 * PhasedArrayConnectorSetup.Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R42.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        public PhasedArrayTechnologySetup()
        {
            // The constructor creates an empty list so that Equals can call SequenceEqual on it;
            // if Connectors is later set to null on either side, that call throws.
            this.Connectors = new List<PhasedArrayConnectorSetup>();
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

            return this.Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            return other is PhasedArrayTechnologySetup otherSetup && Equals(otherSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public List<PhasedArrayConnectorSetup> Connectors;
    }
}
