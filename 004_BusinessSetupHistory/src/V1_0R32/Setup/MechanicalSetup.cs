/*
 * Holds the probe positions of a mechanical setup and compares two setups regardless of list
 * order. Each list is sorted the same way and then compared element by element with
 * ProbePositioningSetup equality.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace BusinessSetupHistory.V1_0R32.Setup
{
	public class MechanicalSetup : IEquatable<MechanicalSetup>
	{
		public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();

		[SuppressMessage("ReSharper", "ArrangeMethodOrOperatorBody")]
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

            // The list is sorted by connector, with the transmitter (false) placed before the
            // receiver (true) on the same connector. This means [conn 2 rx, conn 1 tx] and [conn 1
            // tx, conn 2 rx] compare as equal. OrderBy is stable, so entries with identical keys
            // keep their original relative order.
            var thisSortedProbePositioningSetups = ProbePositioningSetups
                .OrderBy(p => p.ConnectorIdentifier)
                .ThenBy(p => p.IsReceiver);

            var otherSortedProbePositioningSetups = other.ProbePositioningSetups
                .OrderBy(p => p.ConnectorIdentifier)
                .ThenBy(p => p.IsReceiver);

            // SequenceEqual also requires equal counts, so one missing or extra probe position
            // makes the setups unequal.
            if (!thisSortedProbePositioningSetups.SequenceEqual(otherSortedProbePositioningSetups))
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
