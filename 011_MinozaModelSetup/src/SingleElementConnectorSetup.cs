/*
 * Wraps a list of probe assembly setups that may be null, comparing it through
 * Utils.AreListEquals, hashing it by count and cloning each assembly into a new list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.Setup
{
    public class SingleElementConnectorSetup
    {
        /// <summary>
        /// This list has no default, unlike the multi-element connector's list. Clone copies a
        /// null list as null.
        /// </summary>
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        public bool Equals(SingleElementConnectorSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Two null lists are equal here and one null with one non-null list is not, while
            // non-null lists must match element by element in order.
            return Utils.AreListEquals(ProbeAssembliesSetup, other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as SingleElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            return ProbeAssembliesSetup?.Count ?? 0;
        }

        public SingleElementConnectorSetup Clone()
        {
            return new SingleElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
            };
        }
    }
}
