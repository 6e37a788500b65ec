/*
 * Holds the probe positioning setups and treats two mechanical setups as equal when these match,
 * regardless of list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R28.Setup
{
    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();

        public bool Equals(MechanicalSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Sorting by connector and then by IsReceiver, false before true, lines up transmitter
            // and receiver entries before the element-wise comparison through each entry's Equals.
            var probePositioningSetups = ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            var otherProbePositioningSetups = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            if (!probePositioningSetups.SequenceEqual(otherProbePositioningSetups)) { return false; }

            return true;
        }

        public override bool Equals(object other) => Equals(other as MechanicalSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
