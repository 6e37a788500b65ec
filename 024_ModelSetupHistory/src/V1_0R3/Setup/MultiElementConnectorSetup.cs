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
        /// SequenceEqual requires ProbeAssembliesSetup to be non-null on this instance, and the
        /// assemblies must match in order.
        /// </summary>
        public bool Equals(MultiElementConnectorSetup other)
        {
            if (other == null)
            {
                return false;
            }

            return ReferenceEquals(this, other) || ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Throws if ProbeAssembliesSetup is null. Each assembly is cloned into a new list.
        /// </summary>
        public MultiElementConnectorSetup Clone()
        {
            return new MultiElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup.Select(item => item.Clone()).ToList()
            };
        }
    }
}
