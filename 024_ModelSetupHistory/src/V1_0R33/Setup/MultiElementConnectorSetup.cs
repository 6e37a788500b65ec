/*
 * Holds the ordered list of probe assembly setups for a connector, with order-sensitive equality,
 * a count-based hash and a deep copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R33.Setup
{
    public class MultiElementConnectorSetup
    {
        public List<ProbeAssemblySetup> ProbeAssembliesSetup = new List<ProbeAssemblySetup>();

        public bool Equals(MultiElementConnectorSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Compares item by item with ProbeAssemblySetup's equality, so the same assemblies in
            // another order do not match.
            return this.ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as MultiElementConnectorSetup);
        }

        /// <summary>
        /// Uses only the list count. Lists that compare equal have the same length, so equal
        /// instances hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
        }

        /// <summary>
        /// Each assembly is cloned into a new list.
        /// </summary>
        public MultiElementConnectorSetup Clone()
        {
            return new MultiElementConnectorSetup
                {
                    ProbeAssembliesSetup = this.ProbeAssembliesSetup.Select(item => item.Clone()).ToList()
                };
        }
    }
}
