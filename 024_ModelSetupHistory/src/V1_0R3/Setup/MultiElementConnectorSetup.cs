using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R3.Setup
{
    /// <summary>
    /// Probe assemblies on a multi-element connector. The list has no initializer and stays null
    /// until it is assigned.
    /// </summary>
    public class MultiElementConnectorSetup
    {
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        /// <summary>
        /// A null list equals only another null list; otherwise the assemblies must match in order.
        /// </summary>
        public bool Equals(MultiElementConnectorSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
            {
                return ProbeAssembliesSetup == other.ProbeAssembliesSetup;
            }

            return ReferenceEquals(this, other) || ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
        }

        /// <summary>
        /// A null ProbeAssembliesSetup stays null. Each assembly is cloned into a new list.
        /// </summary>
        public MultiElementConnectorSetup Clone()
        {
            return new MultiElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
            };
        }
    }
}
