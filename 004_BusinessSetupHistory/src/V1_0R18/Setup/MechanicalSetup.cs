/*
 * Holds the probe placements of a setup and compares two setups without regard to list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R18.Setup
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

			// Sorting by connector, then by receiver flag (false first), makes two lists equal
			// whatever their order. OrderBy is stable, so placements that share both keys must
			// still come in the same relative order. Both lists must be non-null.
			var thisSortedProbePositioningSetup = ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
			var otherSortedProbePositioningSetup = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
			
			if (!thisSortedProbePositioningSetup.SequenceEqual(otherSortedProbePositioningSetup))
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
