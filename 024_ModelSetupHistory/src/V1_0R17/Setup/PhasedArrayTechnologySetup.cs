/*
 * Bundles the single-element and multi-element connector setups with field-wise equality and a
 * deep copy.
 */
namespace ModelSetupHistory.V1_0R17.Setup
{
    public class PhasedArrayTechnologySetup
    {
        /// <summary>
        /// Initialized here so a new setup starts with both connectors present.
        /// </summary>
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

            // The static object.Equals treats two nulls as equal, one null as unequal, and
            // otherwise calls the field's Equals override.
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
            // Calls Clone on both fields, so either one being null throws a
            // NullReferenceException.
            return new PhasedArrayTechnologySetup
            {
                 SingleElementConnectorSetup = SingleElementConnectorSetup.Clone(),
                MultiElementConnectorSetup = MultiElementConnectorSetup.Clone(),
            };
        }
    }
}
