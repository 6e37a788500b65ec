/*
 * Holds the probe positions and compares two lists of them regardless of order. Both lists are
 * sorted by ConnectorIdentifier and then by IsReceiver, with false first, and then compared
 * element by element. For connector 1, the transmitter entry sorts before the receiver entry, so
 * listing them in either order gives the same result. Unequal counts give false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R27.Setup
{
	public class MechanicalSetup : IEquatable<MechanicalSetup>
	{
		public List<ProbePositioningSetup> ProbePositioningSetups = new();

		public bool Equals(MechanicalSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			IOrderedEnumerable<ProbePositioningSetup> probePositioningSetups1 = ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
			IOrderedEnumerable<ProbePositioningSetup> probePositioningSetups2 = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);

			if (!probePositioningSetups1.SequenceEqual(probePositioningSetups2))
			{
				return false;
			}

			return true;
		}

		public override bool Equals(object other) => Equals(other as MechanicalSetup);

		public override int GetHashCode() => base.GetHashCode();
	}
}
