/*
 * Pairs the single-element and multi-element connector setups, comparing both and cloning both.
 */
namespace ModelSetupHistory.V1_0R27.Setup
{
    public class PhasedArrayTechnologySetup
    {
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();
        public MultiElementConnectorSetup MultiElementConnectorSetup = new MultiElementConnectorSetup();

        /// <summary>
        /// ModelSetup calls this directly. The type does not implement IEquatable, so generic
        /// comparers reach it only through Equals(object).
        /// </summary>
        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Static object.Equals returns true for two nulls and false for one null. Otherwise it
            // calls the connector's Equals(object) override, which forwards to its typed Equals.
            return object.Equals(this.SingleElementConnectorSetup, other.SingleElementConnectorSetup) &&
                   object.Equals(this.MultiElementConnectorSetup, other.MultiElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PhasedArrayTechnologySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Both connectors are created by the field initialisers.
        /// </summary>
        public PhasedArrayTechnologySetup Clone()
        {
            return new PhasedArrayTechnologySetup
            {
                SingleElementConnectorSetup = this.SingleElementConnectorSetup.Clone(),
                MultiElementConnectorSetup = this.MultiElementConnectorSetup.Clone()
            };
        }
    }
};
