/*
 * Holds the positioning of each probe connector. Two mechanical setups are compared by their probe
 * positions, whatever the order of the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R35.Setup
{
    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();

        public bool Equals(MechanicalSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Entries are sorted by ConnectorIdentifier, then by IsReceiver with false first, so a
            // connector's two entries line up in both lists. SequenceEqual then compares each pair
            // with ProbePositioningSetup.Equals.
            var probePositioningSetups = ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            var otherProbePositioningSetups = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            if (!probePositioningSetups.SequenceEqual(otherProbePositioningSetups)) { return false; }

            return true;
        }

        public override bool Equals(Object other)
        {
            return Equals(other as MechanicalSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
