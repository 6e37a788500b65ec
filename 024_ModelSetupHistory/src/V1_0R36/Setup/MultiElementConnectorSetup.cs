/*
 * Holds an ordered list of probe assemblies for a connector, compares it element by element and
 * deep-copies it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R36.Setup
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
            // SequenceEqual is order-sensitive and calls ProbeAssemblySetup.Equals for each pair,
            // and a null list on either side makes it throw instead of returning false.
            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // The hash is just the list length, which equal lists always share.
            return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
        }

        public MultiElementConnectorSetup Clone()
        {
            // Each assembly is cloned, so the copy shares no items with the original; a null item
            // would throw here.
            return new MultiElementConnectorSetup()
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup.Select(item => item.Clone()).ToList(),
            };
        }
    }
}
