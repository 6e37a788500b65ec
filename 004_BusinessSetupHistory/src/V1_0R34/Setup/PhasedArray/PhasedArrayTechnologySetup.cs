/*
 * Holds an ordered list of phased array connectors, created empty by the constructor. Two setups
 * are equal when their connectors match pairwise in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R34.Setup.Enums;

namespace BusinessSetupHistory.V1_0R34.Setup.PhasedArray
{
	public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
	{
		public List<PhasedArrayConnectorSetup> Connectors;


		public PhasedArrayTechnologySetup()
		{
			this.Connectors = new List<PhasedArrayConnectorSetup>();
		}


		public bool Equals(PhasedArrayTechnologySetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// SequenceEqual throws if either Connectors has been set to null.
			return this.Connectors.SequenceEqual(other.Connectors);
		}


		public override bool Equals(object other)
		{
			return this.Equals(other as PhasedArrayTechnologySetup);
		}


		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
