/*
 * Holds the phased-array connectors and compares two setups by their connector lists in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R2.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        public List<PhasedArrayConnectorSetup> Connectors;

        public PhasedArrayTechnologySetup()
        {
            // The list is created here, so a new setup starts with no connectors rather than null.
            Connectors = new List<PhasedArrayConnectorSetup>();
        }

        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Order matters: the same connectors in a different order make the setups unequal.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            return other is PhasedArrayTechnologySetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
