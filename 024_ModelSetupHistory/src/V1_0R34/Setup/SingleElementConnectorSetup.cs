/*
 * Holds an optional list of probe assembly setups for a single-element connector. A null list is
 * accepted by equality, hashing and Clone, which keeps it null through the ?. operator.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R34.Setup
{
    public class SingleElementConnectorSetup
    {
        /// <summary>
        /// Has no default list, unlike the multi-element connector.
        /// </summary>
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        public bool Equals(SingleElementConnectorSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Null equals only null; otherwise assemblies are compared in order through their own
            // Equals.
            return Utils.AreListEquals(ProbeAssembliesSetup, other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as SingleElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // The hash is the assembly count, or 0 when the list is null, for example 2 for two
            // assemblies.
            return ProbeAssembliesSetup?.Count ?? 0;
        }

        public SingleElementConnectorSetup Clone()
        {
            return  new SingleElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
            };
        }
    }
}
