/*
 * Holds the list of probe assemblies on a multi-element connector. The list may be null, and the
 * class provides equality that handles null, a count-based hash and a deep copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R12.Setup
{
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

            // If either list is null, the setups are equal only when both are null, so null
            // against an empty list gives false.
            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
            {
                return ProbeAssembliesSetup == other.ProbeAssembliesSetup;
            }

            // Assemblies are compared in order.
            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(Object other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Lists that are equal in order always have the same count, so this hash agrees with
            // Equals. A null list hashes as 0, the same as an empty list.
            return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
        }

        /// <summary>
        /// Each assembly is cloned into a new list; a null list stays null.
        /// </summary>
        public MultiElementConnectorSetup Clone()
        {
            return new MultiElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList(),
            };
        }
    }
}
