/*
 * Holds an optional list of probe assembly setups, with null-aware list equality, a count-based
 * hash and a Clone that copies each assembly.
 */
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R32.Setup
{
    public class SingleElementConnectorSetup
    {
        /// <summary>
        /// Starts null, unlike most lists here. Clone copies a null list as null.
        /// </summary>
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        public bool Equals(SingleElementConnectorSetup other)
        {
            if(other == null)
            {
                return false;
            }

            if(ReferenceEquals(this, other))
            {
                return true;
            }

            // Two null lists count as equal and a single null as unequal; otherwise items are
            // compared in order through ProbeAssemblySetup's Equals.
            return Utils.AreListEquals(ProbeAssembliesSetup, other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as SingleElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Using only the count keeps the hash consistent with Equals, since equal lists have
            // equal counts. A null list and an empty list both hash to 0, and three items give 3.
            return ProbeAssembliesSetup?.Count ?? 0;
        }

        public SingleElementConnectorSetup Clone()
        {
            // Each item's Clone is called directly, so a null entry in the list throws
            // NullReferenceException.
            return new SingleElementConnectorSetup()
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
            };
        }
    }
}
