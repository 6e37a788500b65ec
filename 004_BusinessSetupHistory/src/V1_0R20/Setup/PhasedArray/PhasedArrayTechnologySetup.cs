/*
 * Holds the list of phased-array connectors, and compares two setups connector by connector, in
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R20.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        public List<PhasedArrayConnectorSetup> Connectors;

        public PhasedArrayTechnologySetup()
        {
            // The list starts empty rather than null because Equals calls SequenceEqual on it,
            // which throws ArgumentNullException for a null source.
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

            // Order-sensitive: [A, B] and [B, A] differ.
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
