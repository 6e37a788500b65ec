/*
 * Holds the phased-array connector list, which the constructor creates empty, and compares two
 * setups by their connectors.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R43.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        public PhasedArrayTechnologySetup()
        {
            Connectors = new List<PhasedArrayConnectorSetup>();
        }

        public List<PhasedArrayConnectorSetup> Connectors;

        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other == null) return false;

            if (ReferenceEquals(this, other)) return true;

            // Connectors compare in order through PhasedArrayConnectorSetup's Equals, so the same
            // connectors in another order make the setups unequal. Two empty lists are equal.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            var technologySetup = other as PhasedArrayTechnologySetup;
            return technologySetup != null && Equals(technologySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
