/*
 * Holds the probe positioning entries and matches two mechanical setups when their entries are
 * equal after both lists are sorted by connector and then by emitter/receiver role.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R41.Setup
{
    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();

        public bool Equals(MechanicalSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Sorting makes list order irrelevant. ThenBy on the bool puts the emitter entry
            // (false) before the receiver entry (true) for the same connector, so [connector 1
            // receiver, connector 1 emitter] matches [connector 1 emitter, connector 1 receiver].
            var otherProbePositioningSetups = ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            var probePositioningSetups = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            if (!otherProbePositioningSetups.SequenceEqual(probePositioningSetups))
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object other)
        {
            return Equals(other as MechanicalSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
