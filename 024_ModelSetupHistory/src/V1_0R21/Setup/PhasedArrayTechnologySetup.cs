/*
 * Holds the single-element and multi-element connector setups for phased-array technology; both
 * are created with the instance.
 */
namespace ModelSetupHistory.V1_0R21.Setup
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

            // The static object.Equals matches two nulls, rejects a single null, and otherwise
            // calls the connector's Equals(object), which casts back to its typed Equals.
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
            // Both connectors are deep-copied, so Clone throws if either has been set to null.
            return new PhasedArrayTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone(),
                MultiElementConnectorSetup = MultiElementConnectorSetup.Clone(),
            };
        }
    }
}
