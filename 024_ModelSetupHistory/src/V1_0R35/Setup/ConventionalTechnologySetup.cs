/*
 * Wraps a single-element connector setup and passes equality and copying on to it.
 */
namespace ModelSetupHistory.V1_0R35.Setup
{
    public class ConventionalTechnologySetup
    {
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // The static object.Equals returns true for two nulls, false for one null, and
            // otherwise calls the connector's Equals(object).
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            // Hashes by the probe assembly count, or 0 when the connector or its list is null.
            return SingleElementConnectorSetup?.ProbeAssembliesSetup?.Count ?? 0;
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
