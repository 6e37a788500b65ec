/*
 * Keeps the phased-array connector setups in one list, created empty by the constructor, and
 * treats two instances as equal when they hold equal connectors in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R23.Setup.PhasedArray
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

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // SequenceEqual uses the default comparer, which calls
            // PhasedArrayConnectorSetup.Equals, so the same connectors in a different order
            // compare as unequal.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            return other is PhasedArrayTechnologySetup pinf && Equals(pinf);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
