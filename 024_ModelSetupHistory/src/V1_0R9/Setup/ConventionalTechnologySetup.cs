/*
 * Wraps a single-element connector setup, and passes equality, hashing and cloning through to it.
 */
namespace ModelSetupHistory.V1_0R9.Setup
{
	public class ConventionalTechnologySetup
	{
		public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

		public bool Equals(ConventionalTechnologySetup other)
		{
			if (other == null)
			{
				return false;
			}
			if (this == other)
			{
				return true;
			}
			// The static object.Equals treats two nulls as equal and one null as unequal, and
			// otherwise calls the connector's own Equals.
			return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
		}

		public override bool Equals(object other)
		{
			return Equals(other as ConventionalTechnologySetup);
		}

		public override int GetHashCode()
		{
			// A null connector hashes to 0, matching the null-tolerant Equals.
			return SingleElementConnectorSetup?.GetHashCode() ?? 0;
		}

		/// <summary>
		/// The connector's Clone is called without a null check, so the field must be set here.
		/// </summary>
		public ConventionalTechnologySetup Clone()
		{
			return new ConventionalTechnologySetup
			{
				SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()
			};
		}
	}
}
