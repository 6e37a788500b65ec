using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R27.Setup
{
    /// <summary>
    /// Probe assemblies on the single-element connector. ProbeAssembliesSetup has no initialiser,
    /// so it starts null and Clone keeps it null. Assemblies must match in the same order.
    /// </summary>
    public class SingleElementConnectorSetup 
    {
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        public bool Equals(SingleElementConnectorSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            if (this.ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
                return this.ProbeAssembliesSetup == other.ProbeAssembliesSetup;

            return this.ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as SingleElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            return this.ProbeAssembliesSetup?.Count ?? 0;
        }

        //There was inconsistent use of cloning data for group create / modified by groupID a unique clone of data was being required in each view subscription
        public SingleElementConnectorSetup Clone()
        {
            // Each assembly is cloned into a new list.
            return new SingleElementConnectorSetup
            {
                ProbeAssembliesSetup = this.ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
            };
        }
    }
};
