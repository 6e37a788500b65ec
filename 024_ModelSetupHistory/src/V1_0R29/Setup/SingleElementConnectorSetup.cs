/*
 * Holds the probe assemblies of the single-element connector, with the same null-aware equality,
 * count hash and clone as the multi-element connector.
 */
namespace ModelSetupHistory.V1_0R29.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class SingleElementConnectorSetup
    {
        /// <summary>
        /// Starts null.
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

            // Null equals only null, so a null list and an empty list differ.
            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
            {
                return ProbeAssembliesSetup == other.ProbeAssembliesSetup;
            }

            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as SingleElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Count of assemblies, or 0 when the list is null. Equal lists always share a count.
            return ProbeAssembliesSetup?.Count ?? 0;
        }

        public SingleElementConnectorSetup Clone()
        {
            // Null stays null. Otherwise each assembly is cloned into a new list.
            return new SingleElementConnectorSetup()
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList(),
            };
        }
    }
}
