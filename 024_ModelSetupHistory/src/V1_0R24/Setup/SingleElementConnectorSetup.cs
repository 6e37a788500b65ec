/*
 * Holds the probe assemblies of a single-element connector, which may be absent. It gives value
 * equality, a count-based hash and a deep copy that keeps a null list null.
 */
namespace ModelSetupHistory.V1_0R24.Setup
{
    using System.Collections.Generic;
    using System.Linq;

    public class SingleElementConnectorSetup
    {
        /// <summary>
        /// Starts null, unlike the sibling setup fields.
        /// </summary>
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        public bool Equals(SingleElementConnectorSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // If either list is null, the two are equal only when both are null.
            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
                return ProbeAssembliesSetup == other.ProbeAssembliesSetup;

            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as SingleElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Equal lists have equal counts, so equal setups hash alike; a null list hashes as 0.
            return ProbeAssembliesSetup?.Count ?? 0;
        }

        public SingleElementConnectorSetup Clone()
        {
            return new SingleElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList(),
            };
        }
    }
}
