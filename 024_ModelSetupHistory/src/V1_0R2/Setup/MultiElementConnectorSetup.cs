/*
 * Holds an optional list of probe assembly setups, and compares, hashes and copies that list while
 * allowing it to be null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R2.Setup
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

            // If either list is null, the result is true only when both are null.
            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
            {
                return ProbeAssembliesSetup == other.ProbeAssembliesSetup;
            }

            // The assemblies compare in order, so a reordered list is unequal.
            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // The count is a valid hash because lists that are equal in order always have the same
            // length. For example, three assemblies give 3 and a null list gives 0.
            return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
        }

        public MultiElementConnectorSetup Clone()
        {
            return new MultiElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
            };
        }
    }
}
