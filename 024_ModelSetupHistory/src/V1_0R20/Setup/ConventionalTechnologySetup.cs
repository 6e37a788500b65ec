/*
 * Wraps a single-element connector setup and passes equality, hashing and copying on to it.
 */
namespace ModelSetupHistory.V1_0R20.Setup
{
    public class ConventionalTechnologySetup
    {
        /// <summary>
        /// Starts as a new instance, so a fresh object has a connector to compare and clone.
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
            // connector's virtual Equals(object).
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

        /// <summary>
        /// Reads the connector without a null check, so it must be set.
        /// </summary>
        public ConventionalTechnologySetup Clone()
        {
            return new ConventionalTechnologySetup()
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()
            };
        }
    }
}
