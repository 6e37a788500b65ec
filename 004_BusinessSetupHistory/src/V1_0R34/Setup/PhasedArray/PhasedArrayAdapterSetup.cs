/*
 * Describes an adapter by its model name and two connector lists, one of phased array connectors
 * and one of conventional connectors. Two adapters are equal when the model and both lists match.
 */
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R34.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R34.Setup.PhasedArray
{
	public class PhasedArrayAdapterSetup : System.IEquatable<PhasedArrayAdapterSetup>
	{
		public string Model;

		/// <summary>
		/// Both lists start empty, so a new adapter holds empty lists rather than null.
		/// </summary>
		public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();

		public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

		public bool Equals(PhasedArrayAdapterSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// Model is compared through string.Equals, so it may be null on either side. The connector lists
			// compare through IsContentEqual.
			return string.Equals(Model, other.Model) &&
				   Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups) &&
				   Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
		}


		public override bool Equals(object other)
		{
			return this.Equals(other as PhasedArrayAdapterSetup);
		}


		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
