/*
 * Holds an optional list of probe assembly setups, which are compared in order and copied element
 * by element; null lists are handled in Equals, GetHashCode and Clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R20.Setup
{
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

            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
            {
                // Reached when at least one list is null, and true only when both are null.
                return ProbeAssembliesSetup == other.ProbeAssembliesSetup;
            }

            // Assemblies must match in the same order.
            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Hashes by list length only, with 0 for a null list, so an empty list and a null list
            // share a hash.
            return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
        }
        public MultiElementConnectorSetup Clone()
        {
            return new MultiElementConnectorSetup()
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
            };
        }
    }
}
