using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R6.Setup
{
    /// <summary>
    /// Probe assemblies of the multi-element connector. ProbeAssembliesSetup has no initializer, so
    /// it stays null until set or deserialized, and Equals and Clone both accept that.
    /// </summary>
    public class MultiElementConnectorSetup
    {
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        #region Methods

        public bool Equals(MultiElementConnectorSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null) { return ProbeAssembliesSetup == other.ProbeAssembliesSetup; }
            // Assemblies must match one to one in the same order.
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

        /// <summary>
        /// Each assembly is cloned into a new list.
        /// </summary>
        public MultiElementConnectorSetup Clone()
        {
            return new MultiElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
            };
        }

        #endregion Methods
    }
}
