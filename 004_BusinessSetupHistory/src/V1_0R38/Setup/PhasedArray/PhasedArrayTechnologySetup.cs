/*
 * Holds the ordered list of phased-array connectors; the constructor creates it empty. Two setups
 * are equal when their connectors match one for one, in order, under
 * PhasedArrayConnectorSetup.Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R38.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        public PhasedArrayTechnologySetup()
        {
            Connectors = new List<PhasedArrayConnectorSetup>();
        }

        public List<PhasedArrayConnectorSetup> Connectors;

        public Boolean Equals(PhasedArrayTechnologySetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Connectors is a public field, and if it is set to null on either side SequenceEqual
            // throws instead of returning false.
            return Connectors.SequenceEqual(other.Connectors);

        }

        public override Boolean Equals(Object other)
        {
            var otherData = other as PhasedArrayTechnologySetup;
            return otherData != null && Equals(otherData);
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
