/*
 * Holds the ordered list of phased-array connectors. Two setups compare connector by connector
 * through the connector type's default equality comparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R6.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup: IEquatable<PhasedArrayTechnologySetup>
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

            // Order matters: the same connectors in another order compare unequal.
            return Enumerable.SequenceEqual(Connectors, other.Connectors);
        }

        public override bool Equals(object other)
        {
            var phasedArrayTechnologySetup = other as PhasedArrayTechnologySetup;

            // Tests the raw argument rather than the cast. A non-null argument of another type
            // still becomes null after as, which the typed Equals rejects, so the result is false
            // either way.
            if (other == null)
                return false;

            return Equals(phasedArrayTechnologySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
