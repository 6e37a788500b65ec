using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R16.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R16.Setup.PhasedArray {
    public class PhasedArrayAdapterSetup: IEquatable<PhasedArrayAdapterSetup> {
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();
        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();
        public string Model;

        public bool Equals(PhasedArrayAdapterSetup other) {
            if (other is null) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            // Model may be null on either side, because the static string.Equals is called. A null
            // Model equals only another null Model. The connector lists are compared through
            // Comparison.IsContentEqual.
            return string.Equals(Model, other.Model) &&
                   Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups) &&
                   Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other) {
            return other is PhasedArrayAdapterSetup otherSetup && Equals(otherSetup);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
