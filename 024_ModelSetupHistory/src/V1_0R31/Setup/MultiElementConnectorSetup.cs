/*
 * Holds an optional list of probe assemblies and gives it order-sensitive equality, a hash built
 * from the list size and a deep copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R31.Setup
{
	public class MultiElementConnectorSetup
	{
		public List<ProbeAssemblySetup> ProbeAssembliesSetup;

		public bool Equals(MultiElementConnectorSetup other)
		{
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;
			
			// Two null lists are equal, but a null list never equals a list, even an empty one.
			if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
				return ProbeAssembliesSetup == other.ProbeAssembliesSetup;

			// Probe assemblies are compared in order with ProbeAssemblySetup.Equals.
			return this.ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
		}

		public override bool Equals(object other)
		{
			return this.Equals(other as MultiElementConnectorSetup);
		}

		public override int GetHashCode()
		{
			// Equal lists always have the same Count, so this hash agrees with Equals. Three
			// assemblies hash to 3, and null hashes to 0.
			return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
		}

		public MultiElementConnectorSetup Clone()
		{
			return new MultiElementConnectorSetup
			{
				ProbeAssembliesSetup = this.ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
			};
		}
	}
}
