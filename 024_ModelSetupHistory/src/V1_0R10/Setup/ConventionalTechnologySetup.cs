/*
 * Holds the single-element connector setup for conventional technology and gives it value
 * equality, a hash and a copy. Equality and hashing both go through that one nested setup, and
 * Clone copies it through its own Clone, so Clone expects it to be non-null.
 */
namespace ModelSetupHistory.V1_0R10.Setup
{
    /// <summary>
    /// Conventional technology specific setups
    /// </summary>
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

            // Static object.Equals makes two null connector setups match and a single null one
            // fail before the nested Equals is called.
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
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone(),
            };
        }
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();
    }
}
