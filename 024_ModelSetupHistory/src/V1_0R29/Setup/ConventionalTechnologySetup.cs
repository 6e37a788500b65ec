/*
 * Wraps one SingleElementConnectorSetup with equality, a hash and a copy, and each of these passes
 * to that nested object.
 */
namespace ModelSetupHistory.V1_0R29.Setup
{
    public class ConventionalTechnologySetup
    {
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

            // Static object.Equals treats two nulls as a match and one null as a mismatch;
            // otherwise the nested Equals(object) decides.
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            // Only the probe assembly count is hashed, and the hash is 0 when the connector or its
            // list is null.
            return SingleElementConnectorSetup?.ProbeAssembliesSetup?.Count ?? 0;
        }

        /// <summary>
        /// SingleElementConnectorSetup must be non-null, because it is cloned without a null check.
        /// </summary>
        public ConventionalTechnologySetup Clone()
        {
            return new ConventionalTechnologySetup()
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()
            };
        }

        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();
    }
}
