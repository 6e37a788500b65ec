using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R36.Setup.PhasedArray
{
	/// <summary>
	/// Connector list of a phased-array setup. The constructor makes sure a new instance never
	/// starts with a null list.
	/// </summary>
	public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
	{
		public List<PhasedArrayConnectorSetup> Connectors;

		public PhasedArrayTechnologySetup()
		{
			Connectors = new List<PhasedArrayConnectorSetup>();
		}

		/// <summary>
		/// Tells if this object is equal to another PhasedArrayTechnologySetup
		/// </summary>
		/// <param name="other">the other PhasedArrayTechnologySetup to compare with this one</param>
		/// <returns>true if objects are equal, otherwise false</returns>
		public bool Equals(PhasedArrayTechnologySetup other)
		{
			if (other == null)
				return false;

			if (this == other)
				return true;

			// Connectors must match in count and order, so the same connectors reordered compare
			// unequal. A null list on the other side throws.
			return Connectors.SequenceEqual(other.Connectors);
		}

		public override bool Equals(object other)
		{
			return other is PhasedArrayTechnologySetup && Equals((PhasedArrayTechnologySetup)other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
