/*
 * Wraps an optional list of probe assembly setups. Equality compares it element by element in
 * order, and Clone deep-copies each entry through ProbeAssemblySetup.Clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R20.Setup
{
    public class SingleElementConnectorSetup
    {
        #region Fields

        /// <summary>
        /// This has no initializer, so it is null until assigned or deserialized. Clone
        /// keeps it null.
        /// </summary>
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        #endregion Fields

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

            // If either list is null, the setups are equal only when both are.
            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
            {
                return ProbeAssembliesSetup == other.ProbeAssembliesSetup;
            }

            // Each pair is compared through ProbeAssemblySetup's Equals override, so equal lists
            // need the same count, order and field values.
            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as SingleElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Equal setups always have equal counts, so the count is a consistent hash: three
            // assemblies hash to 3, and a null list hashes to 0.
            return ProbeAssembliesSetup?.Count ?? 0;
        }

        /// <summary>
        /// Deep copy this object.
        /// </summary>
        /// <returns>Cloned copy.</returns>
        public SingleElementConnectorSetup Clone()
        {
            return new SingleElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
            };
        }
    }
}
