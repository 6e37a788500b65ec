/*
 * Holds the connector list of a conventional setup; two setups are equal when their lists hold
 * equal connectors in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R34.Setup.Conventional
{
	public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
	{
		public List<ConventionalConnectorSetup> Connectors;

		public ConventionalTechnologySetup()
		{
			// Built empty here, so Equals never calls SequenceEqual on a null list for this side.
			Connectors = new List<ConventionalConnectorSetup>();
		}

		public bool Equals(ConventionalTechnologySetup other)
		{
			if (other == null)
				return false;

			if (this == other)
				return true;

			return (Connectors.SequenceEqual(other.Connectors));
		}

		public override bool Equals(object other)
		{
			return other is ConventionalTechnologySetup && Equals((ConventionalTechnologySetup)other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
