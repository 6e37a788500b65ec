using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R21.Setup
{
    /// <summary>
    /// Not IEquatable. The static object.Equals in PhasedArrayTechnologySetup reaches the typed
    /// Equals through the Equals(object) override.
    /// </summary>
    public class MultiElementConnectorSetup
    {
        /// <summary>
        /// No initializer, and Equals and Clone dereference it, so it must be set first. Assemblies
        /// compare in list order.
        /// </summary>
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

            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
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
