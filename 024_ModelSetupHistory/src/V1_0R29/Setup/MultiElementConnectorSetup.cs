/*
 * Holds the probe assemblies of the multi-element connector, with null-aware value equality, a
 * count-based hash and a clone that keeps null as null.
 */
namespace ModelSetupHistory.V1_0R29.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class MultiElementConnectorSetup
    {
        /// <summary>
        /// Unlike most lists in this setup, this one starts null.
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

            // A null list equals only another null list, so a null list and an empty list compare
            // unequal.
            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
            {
                return ProbeAssembliesSetup == other.ProbeAssembliesSetup;
            }

            // Order matters, and items are matched through ProbeAssemblySetup's Equals(object)
            // override.
            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // The hash is the item count, or 0 for null. This stays consistent with Equals because
            // equal lists always have equal counts.
            return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
        }

        public MultiElementConnectorSetup Clone()
        {
            // A null list stays null in the copy. Otherwise each assembly is cloned into a new
            // list.
            return new MultiElementConnectorSetup()
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList(),
            };
        }
    }
}
