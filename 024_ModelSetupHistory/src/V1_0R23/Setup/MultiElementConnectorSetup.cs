using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R23.Setup
{
    /// <summary>
    /// Probe assemblies on the multi-element connector.
    /// </summary>
    public class MultiElementConnectorSetup
    {
        /// <summary>
        /// This list has no initializer and stays null until assigned. A null list equals only
        /// another null list, and Clone keeps it null.
        /// </summary>
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        public bool Equals(MultiElementConnectorSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null) return ProbeAssembliesSetup == other.ProbeAssembliesSetup;

            // Compares in order, using ProbeAssemblySetup.Equals for each element.
            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
        }

        public MultiElementConnectorSetup Clone()
        {
            return new MultiElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList(),
            };
        }
    }
}
