/*
 * Holds an ordered list of connectors, which the constructor creates empty. Two setups are equal
 * when their lists match element by element, in the same order and with the same count.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R24.Setup.Conventional
{
	public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
	{
		public List<ConventionalConnectorSetup> Connectors;

		public ConventionalTechnologySetup()
		{
			Connectors = new List<ConventionalConnectorSetup>();
		}

		public bool Equals(ConventionalTechnologySetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// Both lists must be non-null, or SequenceEqual throws.
			return Connectors.SequenceEqual(other.Connectors);
		}

		public override bool Equals(object other)
		{
			return Equals(other as ConventionalTechnologySetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
