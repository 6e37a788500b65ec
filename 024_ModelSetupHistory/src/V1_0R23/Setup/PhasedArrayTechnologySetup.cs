/*
 * Pairs a single-element and a multi-element connector setup. It compares them by value and copies
 * both.
 */
namespace ModelSetupHistory.V1_0R23.Setup
{
    public class PhasedArrayTechnologySetup
    {
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();
        public MultiElementConnectorSetup MultiElementConnectorSetup = new MultiElementConnectorSetup();

        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // These two-argument calls resolve to the static object.Equals. That returns true for
            // two nulls and false for one null. Otherwise it calls the first connector's
            // Equals(object) override, which forwards to its typed Equals.
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup) &&
                Equals(MultiElementConnectorSetup, other.MultiElementConnectorSetup);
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
            // Each connector's Clone is called directly, so a null connector throws
            // NullReferenceException here.
            return new PhasedArrayTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone(),
                MultiElementConnectorSetup = MultiElementConnectorSetup.Clone(),
            };
        }
    }
}
