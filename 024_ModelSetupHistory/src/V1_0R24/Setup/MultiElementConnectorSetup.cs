/*
 * Holds an optional list of probe assembly setups, compared in order, hashed by count and
 * deep-copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R24.Setup
{
    /// <summary>
    /// Has Equals overloads but no IEquatable interface, so generic comparers call Equals(object),
    /// which forwards to the typed overload.
    /// </summary>
    [Serializable]
    public class MultiElementConnectorSetup
    {
        #region Fields

        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        #endregion Fields

        #region Methods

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
            // If either list is null, the two setups match only when both lists are null.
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

        #endregion Methods
    }
}
