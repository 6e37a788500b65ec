/*
 * Holds the probe placements and compares two setups as unordered collections of probes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R24.Setup
{
    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();

        public bool Equals(MechanicalSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both lists are sorted by connector and then by receiver flag (false first) before
            // the pairwise compare, so [connector 2 receiver, connector 1 sender] equals
            // [connector 1 sender, connector 2 receiver]; probes with the same key keep their list
            // order.
            var thisProbe = ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier)
                .ThenBy(p => p.IsReceiver);
            var otherProbe = other.ProbePositioningSetups
                .OrderBy(p => p.ConnectorIdentifier)
                .ThenBy(p => p.IsReceiver);

            // SequenceEqual calls ProbePositioningSetup.Equals for each pair and fails when the
            // counts differ.
            if (!thisProbe.SequenceEqual(otherProbe))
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
