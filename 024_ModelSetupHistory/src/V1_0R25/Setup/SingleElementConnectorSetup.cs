/*
 * Holds an optional list of probe assemblies and compares and copies it, keeping null as a
 * distinct state.
 */
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R25.Setup
{
    public class SingleElementConnectorSetup
    {
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        #region IEquatable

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

            // If either list is null, the setups are equal only when both lists are null.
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
            // The count, or 0 for null, agrees with Equals because equal lists always have the
            // same length.
            return ProbeAssembliesSetup?.Count ?? 0;
        }

        #endregion

        public SingleElementConnectorSetup Clone()
        {
            // ?. keeps a null list null; otherwise each assembly is cloned into a new list.
            return new SingleElementConnectorSetup()
            {
                ProbeAssembliesSetup = this.ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
            };
        }
    }
}
