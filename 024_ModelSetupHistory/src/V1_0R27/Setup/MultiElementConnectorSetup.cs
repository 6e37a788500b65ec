using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R27.Setup
{
    /// <summary>
    /// Probe assemblies on the multi-element connector. ProbeAssembliesSetup has no initialiser, so
    /// it starts null, which Equals and Clone accept. Assemblies must match in the same order.
    /// </summary>
    public class MultiElementConnectorSetup
    {
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        public bool Equals(MultiElementConnectorSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
                return ProbeAssembliesSetup == other.ProbeAssembliesSetup;

            return this.ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
        }

        //There was inconsistent use of cloning data for group create / modified by groupID a unique clone of data was being required in each view subscription
        public MultiElementConnectorSetup Clone()
        {
            // Each assembly is cloned into a new list.
            return new MultiElementConnectorSetup
            {
                ProbeAssembliesSetup = this.ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
            };
        }
    }
};
