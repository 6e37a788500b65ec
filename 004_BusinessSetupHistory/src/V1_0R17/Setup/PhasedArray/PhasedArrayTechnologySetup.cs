/*
 * Holds the ordered list of phased-array connector setups, which the constructor creates empty,
 * and compares two technologies connector by connector.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R17.Setup.PhasedArray
{
	public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
	{
		public List<PhasedArrayConnectorSetup> Connectors;

		public PhasedArrayTechnologySetup()
		{
			Connectors = new List<PhasedArrayConnectorSetup>();
		}

		public bool Equals(PhasedArrayTechnologySetup other)
		{
			if(other is null)
			{
				return false;
			}

			if(ReferenceEquals(this, other))
			{
				return true;
			}

			// Equal counts and pairwise-equal connectors in the same order are needed, and two
			// empty lists are equal.
			return Connectors.SequenceEqual(other.Connectors);
		}

		public override bool Equals(object other)
		{
			return other is PhasedArrayTechnologySetup setup && Equals(setup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
