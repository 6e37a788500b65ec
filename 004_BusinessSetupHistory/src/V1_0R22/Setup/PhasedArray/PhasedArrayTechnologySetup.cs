/*
 * Holds the connector list of a phased-array setup. Two setups are equal when their lists have the
 * same length and each pair at the same position is equal by PhasedArrayConnectorSetup.Equals, so
 * the order of the connectors counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R22.Setup.PhasedArray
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

            // SequenceEqual needs both lists to be non-null, which the constructor ensures unless
            // Connectors is reassigned.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            PhasedArrayTechnologySetup castOther = other as PhasedArrayTechnologySetup;
            return castOther != null && Equals(castOther);
        }

        public override int GetHashCode()
        { return base.GetHashCode(); }
    }
}
