/*
 * Wraps a single-element connector setup, created non-null by default, and hands equality, hashing
 * and cloning on to it.
 */
namespace ModelSetupHistory.V1_0R27.Setup
{
    public class ConventionalTechnologySetup
    {
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The two-argument object.Equals treats two nulls as equal and otherwise calls the
            // first connector's Equals(object).
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            // Hashes only the probe-assembly count, giving 0 when the connector or its collection
            // is null.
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
