/*
 * Bundles a single-element and a multi-element connector setup, compares them by value and copies
 * both through their own Clone methods.
 */
namespace ModelSetupHistory.V1_0R24.Setup
{
    public class PhasedArrayTechnologySetup
    {
        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Static Equals counts two null connector setups as equal and otherwise defers to each
            // connector's Equals override.
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup)
                   && Equals(MultiElementConnectorSetup, other.MultiElementConnectorSetup);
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
            // Both fields must be non-null here; the initializers supply new instances, and a null
            // one would throw on Clone.
            return new PhasedArrayTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone(),
                MultiElementConnectorSetup = MultiElementConnectorSetup.Clone()
            };
        }

        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();
        public MultiElementConnectorSetup MultiElementConnectorSetup = new MultiElementConnectorSetup();
    }
}
