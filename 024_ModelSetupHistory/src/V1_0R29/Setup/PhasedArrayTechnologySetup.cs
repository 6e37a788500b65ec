/*
 * Pairs the single-element and multi-element connector setups, compares them by value and clones
 * both.
 */
namespace ModelSetupHistory.V1_0R29.Setup
{
    public class PhasedArrayTechnologySetup
    {
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();
        public MultiElementConnectorSetup MultiElementConnectorSetup = new MultiElementConnectorSetup();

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

            // The two-argument Equals here is the static object.Equals. It treats two nulls as
            // equal, a single null as unequal, and otherwise calls each connector's Equals(object)
            // override.
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup) && Equals(MultiElementConnectorSetup, other.MultiElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PhasedArrayTechnologySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public PhasedArrayTechnologySetup Clone()
        {
            // Both connectors must be non-null.
            return new PhasedArrayTechnologySetup()
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone(),
                MultiElementConnectorSetup = MultiElementConnectorSetup.Clone(),
            };
        }
    }
}
