using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R28.Setup
{
    /// <summary>
    /// Connector setup for multi-element probes, holding its probe assemblies in order. There is no
    /// initializer, so ProbeAssembliesSetup starts null.
    /// </summary>
    public class MultiElementConnectorSetup
    {
        public List<ProbeAssemblySetup> ProbeAssembliesSetup { get; set; }

        /// <inheritdoc />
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

            // Order matters, so the same assemblies in another order are unequal. A null list equals
            // only another null list.
            return ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null
                ? ProbeAssembliesSetup == other.ProbeAssembliesSetup
                : ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
        }

        /// <summary>
        ///     Clone the <see cref="MultiElementConnectorSetup" />
        /// </summary>
        /// <returns>The deep clone</returns>
        public MultiElementConnectorSetup Clone()
        {
            // Each assembly is cloned, so the copy shares no ProbeAssemblySetup with the source. A
            // null list stays null in the copy.
            return new MultiElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
            };
        }
    }
}
