/*
 * Holds the probe assemblies wired to a multi-element connector, compares them in order and clones
 * each one when copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class MultiElementConnectorSetup
    {
        public List<ProbeAssemblySetup> ProbeAssembliesSetup = new List<ProbeAssemblySetup>();

        #region EqualityComparison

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

            // SequenceEqual uses the default comparer. ProbeAssemblySetup does not implement
            // IEquatable, so each pair goes through its Equals(object) override into the
            // field-by-field check. The same assemblies in another order are unequal.
            return this.ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Equal lists have equal counts, so hashing by Count agrees with Equals; e.g. any
            // connector with three assemblies hashes to 3.
            return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
        }

        #endregion

        #region Cloning

        public MultiElementConnectorSetup Clone()
        {
            return new MultiElementConnectorSetup
            {
                ProbeAssembliesSetup = this.ProbeAssembliesSetup.Select(item => item.Clone()).ToList()
            };
        }

        #endregion
    }
}
