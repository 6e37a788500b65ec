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
        /// No initializer, so it stays null until set; a null list equals only another null list,
        /// and Clone keeps it null. Assemblies compare in list order.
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

            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
            {
                return ProbeAssembliesSetup == other.ProbeAssembliesSetup;
            }

            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        public override int GetHashCode()
        {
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
