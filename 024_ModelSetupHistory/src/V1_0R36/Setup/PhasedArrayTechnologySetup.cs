/*
 * Bundles the single-element and multi-element connector settings and compares and copies them as
 * a pair.
 */
namespace ModelSetupHistory.V1_0R36.Setup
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
            // object.Equals handles a null connector on either side before it calls the
            // connector's own Equals.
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
            // Both connectors must be non-null here. The single-element clone keeps a null
            // assembly list null, while the multi-element clone copies each assembly.
            return new PhasedArrayTechnologySetup()
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone(),
                MultiElementConnectorSetup = MultiElementConnectorSetup.Clone()
            };
        }
    }
}
