/*
 * Wraps a single-element connector setup that starts out empty, and delegates its equality and
 * copying to it.
 */
namespace ModelSetupHistory.V1_0R22.Setup
{
    public class ConventionalTechnologySetup
    {
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup
        {
        };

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

            // The static object.Equals treats two null connectors as equal and one null connector
            // as unequal. Otherwise it calls the connector's own Equals.
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            // Only the count of probe assemblies is hashed, and a null connector or null list
            // yields 0.
            return SingleElementConnectorSetup?.ProbeAssembliesSetup?.Count ?? 0;
        }

        public ConventionalTechnologySetup Clone()
        {
            // The connector must be non-null, because its Clone is called directly.
            return new ConventionalTechnologySetup
                   {
                       SingleElementConnectorSetup = SingleElementConnectorSetup.Clone(),
                   };
        }
    }
}
