/*
 * Holds the probe assemblies of a single-element connector, compares them in order and clones each
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class SingleElementConnectorSetup
    {
        public List<ProbeAssemblySetup> ProbeAssembliesSetup = new List<ProbeAssemblySetup>();

        #region EqualityComparison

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

            // Order matters, and each pair is matched through ProbeAssemblySetup's Equals(object)
            // override because SequenceEqual uses the default comparer. A null list on either side
            // throws ArgumentNullException.
            return this.ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as SingleElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Hashing by count agrees with Equals, and a null list hashes to 0 instead of
            // throwing.
            return ProbeAssembliesSetup?.Count ?? 0;
        }

        #endregion

        #region Cloning

        public SingleElementConnectorSetup Clone()
        {
            return new SingleElementConnectorSetup
            {
                ProbeAssembliesSetup = this.ProbeAssembliesSetup.Select(item => item.Clone()).ToList()
            };
        }

        #endregion
    }
}
