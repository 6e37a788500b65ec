/*
 * Holds the probe positions of a setup. Two setups are equal when they contain the same positions,
 * whatever the stored order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R25.Setup
{
    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();

        public bool Equals(MechanicalSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Sorted by connector, then by IsReceiver with false before true. A transmitter and a
            // receiver on connector 3 therefore line up as (3,false),(3,true) on both sides before
            // SequenceEqual compares each pair with ProbePositioningSetup.Equals.
            var orderedThisProbePositioningSetups = ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            var orderedOtherProbePositioningSetups = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            if (!orderedThisProbePositioningSetups.SequenceEqual(orderedOtherProbePositioningSetups))
                return false;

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
