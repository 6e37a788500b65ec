using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R28.Setup
{
    /// <summary>
    /// Connector setup for single-element probes, holding its probe assemblies in order. There is
    /// no initializer, so ProbeAssembliesSetup starts null.
    /// </summary>
    public class SingleElementConnectorSetup
    {
        public List<ProbeAssemblySetup> ProbeAssembliesSetup { get; set; }

        /// <inheritdoc />
        public bool Equals(SingleElementConnectorSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
            {
                return ProbeAssembliesSetup == other.ProbeAssembliesSetup;
            }

            // Order matters, so the same assemblies in another order are unequal.
            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as SingleElementConnectorSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return ProbeAssembliesSetup?.Count ?? 0;
        }

        /// <summary>
        ///     Clone the <see cref="SingleElementConnectorSetup" />
        /// </summary>
        /// <returns>The deep clone</returns>
        public SingleElementConnectorSetup Clone()
        {
            // Each assembly is cloned, so the copy shares no ProbeAssemblySetup with the source. A
            // null list stays null in the copy.
            return new SingleElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
            };
        }
    }
}
