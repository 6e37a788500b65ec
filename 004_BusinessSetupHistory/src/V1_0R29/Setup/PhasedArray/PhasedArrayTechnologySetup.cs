/*
 * Holds the phased-array connectors of a setup, starting from an empty list, and compares two
 * setups by their connectors in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R29.Setup.PhasedArray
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
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Order matters: the same connectors in another sequence are not equal. SequenceEqual
            // throws ArgumentNullException if either list has been set to null.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            var otherCompare = other as PhasedArrayTechnologySetup;
            return otherCompare != null && Equals(otherCompare);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
