/*
 * Groups a single-element and a multi-element connector setup, which are compared and deep-copied
 * together.
 */
namespace ModelSetupHistory.V1_0R31.Setup
{
	public class PhasedArrayTechnologySetup
	{
		public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

		public MultiElementConnectorSetup MultiElementConnectorSetup = new MultiElementConnectorSetup();

		public bool Equals(PhasedArrayTechnologySetup other)
		{
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			// object.Equals treats two nulls as equal and one null as unequal. Otherwise it calls
			// the virtual Equals(object) of the left value.
			return object.Equals(this.SingleElementConnectorSetup, other.SingleElementConnectorSetup) &&
				object.Equals(this.MultiElementConnectorSetup, other.MultiElementConnectorSetup);
		}

		public override bool Equals(object other)
		{
			return this.Equals(other as PhasedArrayTechnologySetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public PhasedArrayTechnologySetup Clone()
		{
			// Unlike Equals, this dereferences both connectors, so it throws
			// NullReferenceException if either one is null.
			return new PhasedArrayTechnologySetup
			{
				SingleElementConnectorSetup = this.SingleElementConnectorSetup.Clone(),
				MultiElementConnectorSetup = this.MultiElementConnectorSetup.Clone()
			};
		}
	}
}
