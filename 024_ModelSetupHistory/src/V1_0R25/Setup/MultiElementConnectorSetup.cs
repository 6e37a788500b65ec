/*
 * Holds an optional list of probe assemblies. Equality and hashing accept a null list, and Clone
 * keeps null as null and otherwise copies every assembly.
 */
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R25.Setup
{
    public class MultiElementConnectorSetup
    {
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        #region IEquatable

        public bool Equals(MultiElementConnectorSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Equal when both lists are the same reference (including both null), or when both
            // exist and match item by item in order.
            return ProbeAssembliesSetup == other.ProbeAssembliesSetup
                || (ProbeAssembliesSetup != null && other.ProbeAssembliesSetup != null
                    && ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup));
        }

        public override bool Equals(object other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Equal lists have equal counts, so the count (0 for null) gives a hash that agrees
            // with Equals.
            return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
        }
        #endregion

        public MultiElementConnectorSetup Clone()
        {
            return new MultiElementConnectorSetup()
            {
                ProbeAssembliesSetup = this.ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
            };
        }
    }
}
