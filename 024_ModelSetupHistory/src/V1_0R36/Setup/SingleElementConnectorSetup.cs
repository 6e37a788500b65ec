using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R36.Setup
{
    /// <summary>
    /// Same rules as the multi-element connector. This list has no initializer and stays null until
    /// it is set or deserialized. Clone keeps it null.
    /// </summary>
    public class SingleElementConnectorSetup
    {
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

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
            return Utils.AreListEquals(ProbeAssembliesSetup, other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as SingleElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            return ProbeAssembliesSetup?.Count ?? 0;
        }

        public SingleElementConnectorSetup Clone()
        {
            return new SingleElementConnectorSetup()
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList(),
            };
        }
    }
}
