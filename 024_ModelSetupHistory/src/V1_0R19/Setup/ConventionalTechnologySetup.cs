/*
 * Wraps a single-element connector setup, which starts non-null. Equality, hash and copy are all
 * delegated to that nested setup.
 */
namespace ModelSetupHistory.V1_0R19.Setup
{
	using System;

	public class ConventionalTechnologySetup
	{
		public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

		public bool Equals(ConventionalTechnologySetup other)
		{
			if (ReferenceEquals(null, other))
				return false;

			if (ReferenceEquals(this, other))
				return true;

			// The static object.Equals treats two null connectors as equal and otherwise calls the
			// connector's Equals(object).
			return Equals(this.SingleElementConnectorSetup, other.SingleElementConnectorSetup);
		}

        public override bool Equals(object other)
        {
	        return this.Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
		{
			return SingleElementConnectorSetup?.GetHashCode() ?? 0;
		}

		public ConventionalTechnologySetup Clone()
		{
			return new ConventionalTechnologySetup
			{
				SingleElementConnectorSetup = this.SingleElementConnectorSetup.Clone()
			};
		}
	}
}
