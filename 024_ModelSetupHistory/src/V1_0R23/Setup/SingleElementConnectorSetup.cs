/*
 * Holds an optional list of probe assemblies. It provides null-aware equality, a hash equal to the
 * assembly count and a copy.
 */
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R23.Setup
{
    public class SingleElementConnectorSetup
    {
        /// <summary>
        /// This list has no initializer and stays null until assigned. Clone keeps it null.
        /// </summary>
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        public bool Equals(SingleElementConnectorSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // If either list is null, the setups are equal only when both are null. Otherwise
            // assemblies are compared in order through ProbeAssemblySetup's Equals.
            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null) return ProbeAssembliesSetup == other.ProbeAssembliesSetup;

            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as SingleElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Uses the assembly count, or 0 for a null list, so equal setups get equal hashes. For
            // example, three assemblies hash to 3.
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
