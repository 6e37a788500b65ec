using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R12.Setup
{
    /// <summary>
    /// Multi-element connector settings: an ordered list of probe assemblies.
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

            if (this == other)
            {
                return true;
            }

            // Assemblies are compared in order. SequenceEqual throws ArgumentNullException if
            // either list is null.
            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(Object other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Each assembly is cloned into a new list, and the list must be non-null.
        /// </summary>
        public MultiElementConnectorSetup Clone()
        {
            return new MultiElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup.Select(item => item.Clone()).ToList(),
            };
        }
    }
}
