/*
 * Wraps one single-element connector setup and gives the wrapper equality, hashing and copying,
 * all of which defer to that inner object.
 */
namespace ModelSetupHistory.V1_0R3.Setup
{
    public class ConventionalTechnologySetup
    {
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

        public bool  Equals(ConventionalTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }
            // This two-argument call resolves to the static object.Equals. It matches two null
            // connectors, rejects exactly one null, and otherwise calls the connector's own
            // Equals.
            return ReferenceEquals(this, other) || Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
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
        /// SingleElementConnectorSetup.Clone is called directly, so the field must not be null
        /// here.
        /// </summary>
        public ConventionalTechnologySetup Clone()
        {
            return new ConventionalTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()
            };
        }
    }
}
