/*
 * Holds the ordered connector list of a phased-array setup; two setups are equal when their lists
 * hold equal connectors in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R16.Setup.PhasedArray {
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup> {
        public List<PhasedArrayConnectorSetup> Connectors;

        public PhasedArrayTechnologySetup() {
            Connectors = new List<PhasedArrayConnectorSetup>();
        }

        public bool Equals(PhasedArrayTechnologySetup other) {
            if (other is null) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            // SequenceEqual uses each connector's typed Equals and throws ArgumentNullException if
            // either Connectors list has been set to null.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other) {
            return other is PhasedArrayTechnologySetup otherSetup && Equals(otherSetup);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
