/*
 * Holds a list of probe assembly setups for a multi-element connector, compares them in order, and
 * deep-copies them item by item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R34.Setup
{
    public class MultiElementConnectorSetup
    {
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

            // ProbeAssemblySetup implements no IEquatable, so SequenceEqual reaches its field-wise
            // Equals through the object override. A null list on either side throws.
            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // The hash is just the assembly count, for example 3 for three assemblies, and equal
            // lists always share it.
            return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
        }

        public MultiElementConnectorSetup Clone()
        {
            return  new MultiElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup.Select(item => item.Clone()).ToList()
            };
        }

        public List<ProbeAssemblySetup> ProbeAssembliesSetup = new List<ProbeAssemblySetup>();
    }
}
