/*
 * Wraps an optional list of probe assembly setups. It has ordered equality that handles null, a
 * hash based on the count, and a deep copy that keeps a null list null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R8.Setup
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

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // If either list is null, the result is true only when both are null. For example,
            // null against an empty list is unequal.
            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
            {
                return ProbeAssembliesSetup == other.ProbeAssembliesSetup;
            }

            // Assemblies compare in order.
            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Equal setups have the same count or are both null, so this hash stays consistent
            // with Equals.
            return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
        }

        public MultiElementConnectorSetup Clone()
        {
            var multiElementConnector = new MultiElementConnectorSetup();
            multiElementConnector.ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList();

            return multiElementConnector;
        }
    }
}
