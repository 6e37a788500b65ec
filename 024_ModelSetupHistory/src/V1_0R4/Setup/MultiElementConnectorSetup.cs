using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Holds the probe assemblies for the multi-element connector.
    /// </summary>
    public class MultiElementConnectorSetup
    {
        /// <summary>
        /// List of probe assemblies in use. This is done to allow connectors to use different elements, as the 
        /// Single Element Connector doesnt occupy all the 16 elements.
        /// </summary>
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        #region Automatically generated IEquatable methods

        public bool Equals(MultiElementConnectorSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null) { return ProbeAssembliesSetup == other.ProbeAssembliesSetup; }

            // Compared in list order with each assembly's Equals.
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
            // A null ProbeAssembliesSetup stays null. Each assembly is cloned, so the copy shares
            // none of them.
            return new MultiElementConnectorSetup
            {
                ProbeAssembliesSetup = this.ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
            };
        }
        #endregion
    }
}
