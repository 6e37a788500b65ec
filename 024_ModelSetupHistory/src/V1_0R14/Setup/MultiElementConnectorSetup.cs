/*
 * Wraps an optional list of probe assembly setups, comparing the lists item by item and copying
 * each item.
 */
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R14.Setup
{
    /// <summary>
    /// ProbeAssembliesSetup has no initializer, so it stays null until set; Equals and Clone accept
    /// that.
    /// </summary>
    public class MultiElementConnectorSetup
    {
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        public bool Equals(MultiElementConnectorSetup? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // If either side is null, the two are equal only when both are; for example, null
            // against an empty list is unequal.
            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
            {
                return ProbeAssembliesSetup == other.ProbeAssembliesSetup;
            }

            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object? other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Uses only the item count, so equal lists always hash alike; null and an empty list
            // both give 0.
            return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
        }

        public MultiElementConnectorSetup Clone()
        {
            // The ?. keeps a null list null in the copy rather than turning it into an empty one.
            return new MultiElementConnectorSetup()
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
            };
        }
    }
}
