using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R9.Setup
{
	public class MultiElementConnectorSetup
	{
		public List<ProbeAssemblySetup> ProbeAssembliesSetup;

		public bool Equals(MultiElementConnectorSetup other)
		{
			if (other == null)
			{
				return false;
			}
			if (this == other)
			{
				return true;
			}
			if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
			{
				return ProbeAssembliesSetup == other.ProbeAssembliesSetup;
			}
			// Probe assemblies must match in the same order.
			return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
		}

		public override bool Equals(object other)
		{
			return Equals(other as MultiElementConnectorSetup);
		}

		public override int GetHashCode()
		{
			return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
		}

		/// <summary>
		/// Each assembly is cloned into a new list. A null ProbeAssembliesSetup stays null.
		/// </summary>
		public MultiElementConnectorSetup Clone()
		{
			return new MultiElementConnectorSetup
			{
				ProbeAssembliesSetup = ProbeAssembliesSetup == null ? null : (from item in ProbeAssembliesSetup
					select item.Clone()).ToList()
			};
		}
	}
}
