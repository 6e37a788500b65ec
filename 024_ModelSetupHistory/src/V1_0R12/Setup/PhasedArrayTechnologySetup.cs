/*
 * Holds a phased-array setup as two connector sub-setups, compares them by value and deep-copies
 * them. Equality is passed member by member to each sub-setup's own Equals, and Clone calls each
 * sub-setup's Clone.
 */
namespace ModelSetupHistory.V1_0R12.Setup
{
    public class PhasedArrayTechnologySetup
    {
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();
        public MultiElementConnectorSetup MultiElementConnectorSetup = new MultiElementConnectorSetup();

        public bool Equals(PhasedArrayTechnologySetup? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The two-argument Equals here is the static object.Equals. It is true when both sides
            // are null and false when only one is; otherwise it calls the left member's Equals
            // override, so the comparison reaches SingleElementConnectorSetup's list comparison.
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup) &&
                   Equals(MultiElementConnectorSetup, other.MultiElementConnectorSetup);
        }

        public override bool Equals(object? other)
        {
            return Equals(other as PhasedArrayTechnologySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Both members must be non-null, because Clone is called on each without a null check.
        /// </summary>
        public PhasedArrayTechnologySetup Clone()
        {
            return new PhasedArrayTechnologySetup()
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone(),
                MultiElementConnectorSetup = MultiElementConnectorSetup.Clone()
            };
        }
    }
}
