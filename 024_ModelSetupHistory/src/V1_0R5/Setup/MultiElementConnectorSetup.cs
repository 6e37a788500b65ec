/*
 * Holds the list of probe assemblies for a multi-element connector, with order-sensitive equality,
 * a count hash and a deep copy.
 */
namespace ModelSetupHistory.V1_0R5.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class MultiElementConnectorSetup
    {
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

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

            // When either list is null, the result is true only if both are null.
            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
            {
                return ProbeAssembliesSetup == other.ProbeAssembliesSetup;
            }

            // Assemblies must match in the same order.
            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Any two lists that compare equal have the same count, and a null list hashes to 0.
            return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
        }

        /// <summary>
        /// A null list stays null in the copy; otherwise each assembly is cloned into a new list.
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
