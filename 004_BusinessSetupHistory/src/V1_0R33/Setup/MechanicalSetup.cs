/*
 * Holds the probe positioning entries of a setup and compares two setups without regard to list
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R33.Setup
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

            // Both lists are sorted by connector, then with IsReceiver false before true. So
            // [receiver on 2, transmitter on 1] equals [transmitter on 1, receiver on 2]. Entries
            // with the same key keep their list order, because OrderBy is stable.
            var probePositioningSetupsOrdered = ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            var otherProbePositioningSetupsOrdered = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            // Entries are matched with ProbePositioningSetup.Equals, so offsets and skew only need
            // to agree within 1e-14.
            if (!probePositioningSetupsOrdered.SequenceEqual(otherProbePositioningSetupsOrdered))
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
