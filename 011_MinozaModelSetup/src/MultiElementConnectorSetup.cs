/*
 * Wraps a list of probe assembly setups with element-by-element, order-sensitive equality, a hash
 * equal to the list count, and a Clone that clones each assembly into a new list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.Setup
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

            // ProbeAssemblySetup overrides Equals(object) to forward to its field comparison, so
            // the default comparer used by SequenceEqual matches assemblies by value; a null list
            // on either side throws ArgumentNullException.
            return Enumerable.SequenceEqual(ProbeAssembliesSetup, other.ProbeAssembliesSetup);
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
                ProbeAssembliesSetup = ProbeAssembliesSetup.Select(item => item.Clone()).ToList()
            };
        }
    }
}
