/*
 * Holds the list of probe positionings and compares two setups by that list alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R43.Setup {
    public class MechanicalSetup : IEquatable<MechanicalSetup> {
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();

        public bool Equals(MechanicalSetup other) {
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            // Sorting by connector and then by IsReceiver (false before true) makes storage order
            // irrelevant. Entries with the same connector and receiver flag keep their stored
            // order, because OrderBy and ThenBy are stable.
            var positionings1 = this.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            var positionings2 = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);

            if (!positionings1.SequenceEqual(positionings2)) {
                return false;
            }

            return true;
        }

        public override bool Equals(object other) {
            return Equals(other as MechanicalSetup);
        }
        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
