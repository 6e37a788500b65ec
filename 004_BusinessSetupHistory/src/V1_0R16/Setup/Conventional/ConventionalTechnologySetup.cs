/*
 * Holds the ordered list of conventional connectors. Two setups are equal when their lists hold
 * equal connectors in the same order, each checked by ConventionalConnectorSetup.Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R16.Setup.Conventional
{
	public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
	{
		public List<ConventionalConnectorSetup> Connectors;

		public ConventionalTechnologySetup()
		{
			// The list starts empty, so two freshly built setups compare equal.
			Connectors = new List<ConventionalConnectorSetup>();
		}

		public bool Equals(ConventionalTechnologySetup other)
		{
			if(other is null)
			{
				return false;
			}

			if(ReferenceEquals(this, other))
			{
				return true;
			}

			return Connectors.SequenceEqual(other.Connectors);
		}

		public override bool Equals(object other)
		{
			return other is ConventionalTechnologySetup setup && Equals(setup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
