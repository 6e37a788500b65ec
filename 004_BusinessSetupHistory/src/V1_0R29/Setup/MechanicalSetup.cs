/*
 * Holds the list of probe placements and treats two mechanical setups as equal when their
 * placements match, whatever the list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R29.Setup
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

            // Sorting by connector and then by receiver flag (false before true) lines up a
            // transmitter and a receiver sharing a connector the same way in both lists. Each pair
            // is then compared with ProbePositioningSetup.Equals.
            if (!ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier)
                .ThenBy(p => p.IsReceiver)
                .SequenceEqual(other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier)
                    .ThenBy(p => p.IsReceiver)))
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
