/*
 * Holds the ordered list of phased-array connectors. Two setups are equal when their lists match
 * element by element.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R1.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        public List<PhasedArrayConnectorSetup> Connectors;

        public PhasedArrayTechnologySetup()
        {
            // The empty list lets Equals call SequenceEqual without a null source when no
            // connector has been added.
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

            // Count and order must match, and each connector pair is compared through the
            // connector type's IEquatable Equals.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            PhasedArrayTechnologySetup otherConverted = other as PhasedArrayTechnologySetup;
            return otherConverted != null && Equals(otherConverted);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
