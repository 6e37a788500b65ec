using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R26.Setup
{
	/// <summary>
	/// Manage probe positioning properties
	/// </summary>
	public class MechanicalSetup : IEquatable<MechanicalSetup>
	{
		/// <summary>
		/// Probe positioning setups
		/// </summary>
		public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other" /> parameter otherwise, false.
		/// </returns>
		/// <param name="other">An object to compare with this object.</param>
		public bool Equals(MechanicalSetup other)
		{
			// A null argument never matches; the same instance always does.
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			// Sorting by connector, then by IsReceiver with false first, lines up the entries of
			// both lists no matter how they were stored. Entries that share both keys keep their
			// stored order, because OrderBy and ThenBy are stable.
			var probePositioningSetups = ProbePositioningSetups
				.OrderBy(p => p.ConnectorIdentifier)
				.ThenBy(p => p.IsReceiver);

			var otherProbePositioningSetups = other.ProbePositioningSetups
				.OrderBy(p => p.ConnectorIdentifier)
				.ThenBy(p => p.IsReceiver);

			// Lists of different lengths never match. A null list on either side throws.
			if (!probePositioningSetups.SequenceEqual(otherProbePositioningSetups))
				return false;

			return true;
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="System.Object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object other)
		{
			return Equals(other as MechanicalSetup);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
