/*
 * Holds the probe assembly setups of a multi-element connector, with equality that keeps a null
 * list apart from an empty one and a copy that leaves a null list null.
 */
namespace ModelSetupHistory.V1_0R17.Setup {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class MultiElementConnectorSetup {
        ///<summary>Multi-element scan and index probes settings of current instrument</summary>
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        public bool Equals(MultiElementConnectorSetup other) {
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }

            // If either list is null, the setups match only when both are null, so a null list
            // never equals an empty one.
            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null) {
                return ProbeAssembliesSetup == other.ProbeAssembliesSetup;
            }

            // Probe assemblies must match in the same order.
            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other) => Equals(other as MultiElementConnectorSetup);

        /// <summary>
        /// Equal lists have equal counts, so hashing by count agrees with Equals; a null list and
        /// an empty list both hash to 0.
        /// </summary>
        public override int GetHashCode() => ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;

        /// <summary>
        /// Each probe assembly is cloned into a new list, and a null list stays null in the copy.
        /// </summary>
        public MultiElementConnectorSetup Clone()
                            => new MultiElementConnectorSetup {
                                                                  ProbeAssembliesSetup =
                                                                      ProbeAssembliesSetup?.Select(item => item.Clone())
                                                                                          .ToList()
                                                              };
    }
}
