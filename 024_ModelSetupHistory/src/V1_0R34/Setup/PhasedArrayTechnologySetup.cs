/*
 * Pairs a single-element and a multi-element connector setup, and compares or copies them
 * together.
 */
namespace ModelSetupHistory.V1_0R34.Setup
{
    public class PhasedArrayTechnologySetup
    {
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

            // The static object.Equals makes this comparison tolerate null: two null connectors
            // are equal, a single null one is not, and otherwise each connector's own Equals runs.
            return Equals(this.SingleElementConnectorSetup, other.SingleElementConnectorSetup) &&
                   Equals(this.MultiElementConnectorSetup, other.MultiElementConnectorSetup);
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
            // Both connectors must be non-null here. Inside them, the single-element Clone accepts
            // a null assembly list, but the multi-element Clone does not.
            return  new PhasedArrayTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone(),
                MultiElementConnectorSetup = MultiElementConnectorSetup.Clone()
            };
        }

        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();
        public MultiElementConnectorSetup MultiElementConnectorSetup = new MultiElementConnectorSetup();
    }
}
