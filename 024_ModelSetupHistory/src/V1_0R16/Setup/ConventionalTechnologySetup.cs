/*
 * Wraps one SingleElementConnectorSetup, created by the field initializer, and gives the wrapper
 * value equality, a hash and a deep copy.
 */
namespace ModelSetupHistory.V1_0R16.Setup
{
    public class ConventionalTechnologySetup
    {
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

            // Two arguments select the static object.Equals, so two null connectors match and
            // otherwise the connector's own Equals(object) decides.
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return SingleElementConnectorSetup?.GetHashCode() ?? 0;
            }
        }

        /// <summary>
        /// Expects a non-null connector, since Clone is called on it directly.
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
