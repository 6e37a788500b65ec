/*
 * Holds the probe assemblies of a single-element connector, comparing the lists item by item and
 * cloning each item.
 */
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R12.Setup
{
    /// <summary>
    /// ProbeAssembliesSetup has no initializer; Clone copies a null list as null.
    /// </summary>
    public class SingleElementConnectorSetup
    {
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        public bool Equals(SingleElementConnectorSetup? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // When either list is null, the result is true only if both are null.
            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
            {
                return ProbeAssembliesSetup == other.ProbeAssembliesSetup;
            }

            // Order matters, and each pair is compared through ProbeAssemblySetup's Equals
            // override.
            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object? other)
        {
            return Equals(other as SingleElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // The hash is the list count, or 0 for null. Lists that compare equal have the same
            // count, so equal setups hash alike.
            return ProbeAssembliesSetup?.Count ?? 0;
        }

        public SingleElementConnectorSetup Clone()
        {
            return new SingleElementConnectorSetup()
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
            };
        }
    }
}
