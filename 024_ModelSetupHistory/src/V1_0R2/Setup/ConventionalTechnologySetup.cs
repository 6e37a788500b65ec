/*
 * Wraps one single-element connector setup, comparing and copying it through that setup's own
 * Equals and Clone.
 */
namespace ModelSetupHistory.V1_0R2.Setup
{
    public class ConventionalTechnologySetup
    {
        /// <summary>
        /// Starts non-null, and Clone relies on that because it calls Clone on this field without a
        /// null check.
        /// </summary>
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The static object.Equals treats two null connectors as equal and otherwise calls the
            // connector's Equals(object).
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            return SingleElementConnectorSetup?.GetHashCode() ?? 0;
        }

        public ConventionalTechnologySetup Clone()
        {
            return new ConventionalTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()
            };
        }
    }
}
