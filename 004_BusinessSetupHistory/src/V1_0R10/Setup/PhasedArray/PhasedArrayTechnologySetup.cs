/*
 * Keeps the phased-array connectors of a setup in a list created by the constructor, and counts
 * two setups as equal when their connectors match pairwise in the same order.
 */
namespace BusinessSetupHistory.V1_0R10.Setup.PhasedArray
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        public List<PhasedArrayConnectorSetup> Connectors;

        public PhasedArrayTechnologySetup()
        {
            Connectors = new List<PhasedArrayConnectorSetup>();
        }

        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // SequenceEqual returns false on differing lengths, and two empty lists compare equal.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PhasedArrayTechnologySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
