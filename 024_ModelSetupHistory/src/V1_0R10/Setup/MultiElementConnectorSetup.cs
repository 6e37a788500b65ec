/*
 * Holds the probe assembly setups of a multi-element connector, with equality, a hash and a copy
 * over that list. Equality and Clone both accept a null list, which equals only another null list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R10.Setup
{
    /// <summary>
    /// Multi Element specific setups
    /// </summary>
    public class MultiElementConnectorSetup
    {

        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        public bool Equals(MultiElementConnectorSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Reached only for two distinct instances; if either list is null, the reference
            // comparison is true just when both are.
            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
            {
                return ProbeAssembliesSetup == other.ProbeAssembliesSetup;
            }
            // Probe assemblies must match element by element in the same order.
            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Only the count is hashed, so setups that are equal, and hence equal in count, hash
            // alike; a null list hashes as 0, like an empty one.
            return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
        }

        public MultiElementConnectorSetup Clone()
        {
            // Each probe assembly is cloned. A null list stays null.
            return new MultiElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList(),
            };
        }
    }
}
