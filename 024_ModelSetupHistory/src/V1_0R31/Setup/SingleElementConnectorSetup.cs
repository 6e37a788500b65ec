using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R31.Setup
{
    /// <summary>
    /// Connector setup hierarchy is 
    /// Connector --> Channel --> Sync Group --> Probe Assemblies
    /// </summary>
    public class SingleElementConnectorSetup
    {
        /// <summary>
        /// Compared element by element and in order, so the same probe assemblies listed in a
        /// different order make two setups unequal.
        /// </summary>
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        public bool Equals(SingleElementConnectorSetup other)
        {
            return other != null && (ReferenceEquals(this, other) ||
                (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null
                    ? ProbeAssembliesSetup == other.ProbeAssembliesSetup
                    : ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup)));
        }

        public override bool Equals(object other)
        {
            return Equals(other as SingleElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            return ProbeAssembliesSetup?.Count ?? 0;
        }

        /// <summary>
        /// Builds a new list holding a clone of each probe assembly. A null ProbeAssembliesSetup
        /// stays null.
        /// </summary>
        public SingleElementConnectorSetup Clone()
        {
            return new SingleElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
            };
        }
    }
}
