/*
 * Holds the list of phased-array connectors, which the constructor creates empty. Two setups are
 * equal when their connectors match one by one in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R24.Setup.PhasedArray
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

            // Each pair is compared with the connector's Equals. A null list on either side makes
            // SequenceEqual throw.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            var asSetup = other as PhasedArrayTechnologySetup;
            return asSetup != null && Equals(asSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
